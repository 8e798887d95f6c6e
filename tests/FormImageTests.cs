/*
 * Exercises TKAFormImage by building pictures pixel by pixel, placing them on forms and reading
 * the window region back as a grid of # (shown) and . (cut out), so shapes compare as strings.
 * Mouse presses are sent through Perform. The form's WindowProc is hooked to record drag commands
 * instead of moving the window. Tests run one at a time because the stubs keep static state: the
 * handle table, the window regions and the application's main form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BELNOTEC.Utilities.FormImage;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.Messages;
using Borland.Vcl.WinUtils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormImageTests {
	/// <summary>
	/// White as 0x00BBGGRR; the string builder maps '.' to it and '#' to black (0).
	/// </summary>
	const uint White = 0xFFFFFF;

	/// <summary>
	/// A picture of the given width from pixels as 0x00BBGGRR, row by row.
	/// </summary>
	static TPicture Picture(int width, params uint[] pixels) {
		TPicture picture = new TPicture();
		picture.Bitmap.Image = new Bitmap(width, pixels.Length / width);
		for (int i = 0; i < pixels.Length; i++) {
			// Splits 0x00BBGGRR into red (low byte), green and blue; for example, 0x0000FF becomes
			// pure red.
			picture.Bitmap.Image.SetPixel(i % width, i / width, Color.FromArgb((int) (pixels[i] & 0xFF), (int) (pixels[i] >> 8 & 0xFF), (int) (pixels[i] >> 16)));
		}
		return picture;
	}

	/// <summary>
	/// A picture of black (#) and white (.) pixels, rows split by |.
	/// </summary>
	static TPicture Picture(string rows) {
		// Appending "|" makes IndexOf find the width even with a single row; "#.|##" gives width 2
		// and pixels 0, White, 0, 0.
		return Picture((rows + "|").IndexOf('|'), rows.Replace("|", "").Select(c => c == '.' ? White : 0).ToArray());
	}

	/// <summary>
	/// An image placed on a new form, then given the picture.
	/// </summary>
	static TKAFormImage Place(TPicture picture) {
		// Uses the constructor that reads no design, so the form starts with no controls.
		TForm form = new TForm(null, 0, 0);
		TKAFormImage image = new TKAFormImage(form) { Parent = form, Width = picture.Width, Height = picture.Height };
		image.Picture = picture;
		return image;
	}

	static string Grid(int width, int height, Func<int, int, bool> visible) {
		return string.Join("|", Enumerable.Range(0, height).Select(y => new string(Enumerable.Range(0, width).Select(x => visible(x, y) ? '#' : '.').ToArray())));
	}

	/// <summary>
	/// The visible pixels of the image's window: # where the window region shows it.
	/// </summary>
	static string Outline(TKAFormImage image, int width, int height) {
		// A null region means the window keeps its full rectangle, so every pixel counts as shown.
		Region region = Control.FromHandle(image.Parent.Handle).Region;
		// Tests each pixel's centre, so a pixel counts as shown only if its centre is inside the
		// region.
		return Grid(width, height, (x, y) => region == null || region.IsVisible(x + 0.5f, y + 0.5f));
	}

	static TMemoryStream Stream(params int[] words) {
		TMemoryStream stream = new TMemoryStream();
		foreach (int word in words) {
			// Each word becomes 4 bytes in BitConverter order; Position is then reset so readers
			// start at the first word.
			stream.Write(word, 4);
		}
		stream.Position = 0L;
		return stream;
	}

	[Fact]
	public void CreateFormStreamsTheDesignAndShapesTheWindowByItsFormShape() {
		object form = null;
		// The metaclass's virtual constructor reads the embedded design, which fills KAFormImage1
		// and its Picture.Data.
		Borland.Vcl.Forms.Unit.Application.CreateForm(Unit1.TForm1.MetaTForm1.Instance, ref form);
		TKAFormImage image = ((Unit1.TForm1) form).KAFormImage1;
		Bitmap picture = image.Picture.Bitmap.Image;
		Assert.True(image.DragEntireArea);
		Assert.Equal(new Size(64, 64), picture.Size);
		byte[] shape = image.Shape.ToArray();
		// Shape is a 4-byte size, then region data: the rectangle count sits at 4 + 8 = 12, and
		// rectangle i starts at 4 + 32 + 16 * i.
		Rectangle[] rects = Enumerable.Range(0, BitConverter.ToInt32(shape, 12)).Select(i => Rectangle.FromLTRB(BitConverter.ToInt32(shape, 36 + 16 * i), BitConverter.ToInt32(shape, 40 + 16 * i), BitConverter.ToInt32(shape, 44 + 16 * i), BitConverter.ToInt32(shape, 48 + 16 * i))).ToArray();
		string outline = Outline(image, 64, 64);
		Assert.Equal(Grid(64, 64, (x, y) => rects.Any(rect => rect.Contains(x, y))), outline);
		// The outline must match both the stored rectangles and the picture's non-white pixels.
		Assert.Equal(Grid(64, 64, (x, y) => picture.GetPixel(x, y).ToArgb() != Color.White.ToArgb()), outline);
	}

	[Fact]
	public void PictureAtRunTimeShapesTheWindowByItsVisiblePixels() {
		TKAFormImage image = Place(Picture("#..#####|#......#|##....##|########"));
		Assert.Equal(Color.Black.ToArgb(), image.BmpRepresentation.Image.GetPixel(0, 0).ToArgb());
		// The grid is one column and one row larger than the 8x4 picture, so the last column and
		// row lie outside the region.
		Assert.Equal("#..#####.|#......#.|##....##.|########.|.........", Outline(image, 9, 5));
		image.Picture = new TPicture();
		// Assigning an empty picture leaves the image's bitmap without pixels.
		Assert.False(image.Picture.Bitmap.HandleAllocated());
	}

	[Fact]
	public void ExactAndSimilarMatchColorWithinTheSimilarityBound() {
		// The pixels differ from 0x808080 in one channel by 0, 1, 63, 64, 63 and 64. Similar
		// matching hides those within 63, and a similarity of 100 behaves like exact matching.
		TKAFormImage image = Place(Picture(6, 0x808080, 0x808081, 0x8080BF, 0x8080C0, 0x418080, 0x408080));
		image.Color = (TColor) 0x808080;
		Assert.Equal(".#####", Outline(image, 6, 1));
		image.ColorMatching = TColorMatching.Similar;
		Assert.Equal("...#.#", Outline(image, 6, 1));
		image.ColorSimilarity = 100;
		Assert.Equal(".#####", Outline(image, 6, 1));
	}

	[Fact]
	public void ColorArrayModesMatchAnyColorOfTheList() {
		TKAFormImage image = Place(Picture(5, 0x0000FF, 0x00FF00, 0x0000FE, 0x00BF00, 0x00C000));
		image.ColorMatching = TColorMatching.ExactColorArray;
		image.ColorArray = new TList { (TColor) 0x0000FF, (TColor) 0x00FF00 };
		Assert.Equal("..###", Outline(image, 5, 1));
		image.ColorArray = new TList { (TColor) 0x000080, (TColor) 0x008000 };
		image.ColorMatching = TColorMatching.SimilarColorArray;
		// Against red 0x80 and green 0x80, 0x0000FF is 127 off and stays visible, 0x00BF00 is 63
		// off and is hidden, and 0x00C000 is 64 off and stays visible.
		Assert.Equal("###.#", Outline(image, 5, 1));
	}

	[Fact]
	public void ActiveAndClNoneGiveTheFullRectangleBack() {
		TKAFormImage image = Place(Picture("#.|##"));
		image.Active = false;
		Assert.Equal("##|##", Outline(image, 2, 2));
		image.Active = true;
		Assert.Equal("#.|##", Outline(image, 2, 2));
		// clNone matches no pixel, so the window gets its full rectangle back.
		image.Color = Borland.Vcl.Graphics.Unit.clNone;
		Assert.Equal("##|##", Outline(image, 2, 2));
	}

	[Fact]
	public void ShapeCarriesTheOutlineToAnotherImage() {
		TKAFormImage image = Place(Picture("#.|##"));
		byte[] shape = image.Shape.ToArray();
		// The first word is the byte count of the region data that follows.
		Assert.Equal(shape.Length - 4, BitConverter.ToInt32(shape, 0));
		int size = 0;
		// Reading Shape yields the same size prefix, so Shape comes back positioned at its start.
		image.Shape.Read(ref size, 4);
		Assert.Equal(shape.Length - 4, size);
		TKAFormImage other = Place(Picture("..|.."));
		other.Shape = image.Shape;
		other.Active = true;
		Assert.Equal("#.|##", Outline(other, 2, 2));
		// Black becomes the colour cut out, so the outline is inverted.
		image.Color = (TColor) 0;
		other.Shape = image.Shape;
		other.Active = true;
		Assert.Equal(".#|..", Outline(other, 2, 2));
		// An empty shape stream gives the full rectangle back.
		other.Shape = new TMemoryStream();
		Assert.Equal("##|##", Outline(other, 2, 2));
	}

	[Fact]
	public void ColorListsGoToAndFromStreams() {
		TKAFormImage image = Place(Picture("."));
		image.ColorArray = new TList { (TColor) 0x0000FF, (TColor) 0x00FF00 };
		TMemoryStream stream = new TMemoryStream();
		image.SaveListToStream(stream);
		Assert.Equal(Stream(2, 0x0000FF, 0x00FF00).ToArray(), stream.ToArray());
		// Loading appends to the list: the two existing colours plus the one read.
		image.LoadListFromStream(Stream(1, 0xFF0000));
		Assert.Equal(new object[] { (TColor) 0x0000FF, (TColor) 0x00FF00, (TColor) 0xFF0000 }, image.ColorArray);
		image.LoadListFromStream(new TMemoryStream());
		Assert.Empty(image.ColorArray);
		stream = new TMemoryStream();
		image.SaveListToStream(stream);
		// An empty list writes nothing, not even a count word.
		Assert.Equal(0L, stream.Size);
	}

	/// <summary>
	/// Records each drag command (WM_SYSCOMMAND with SC_DRAGMOVE) that reaches the form, instead of
	/// starting it.
	/// </summary>
	static List<int> DragCommands(TForm form) {
		List<int> commands = new List<int>();
		TWndMethod own = form.WindowProc;
		// Messages other than drag commands go to the original handler, so presses are still
		// routed to the controls.
		form.WindowProc = (ref TMessage message) => {
			if (message.Msg == 274 && message.WParam == 61458) {
				commands.Add(message.Msg);
			}
			else {
				own(ref message);
			}
		};
		return commands;
	}

	[Fact]
	public void PressOnThePictureDragsTheWindowOnlyWithDragEntireArea() {
		TKAFormImage image = Place(Picture("##|##"));
		List<int> commands = DragCommands(image.Parent);
		// LParam packs the point as y << 16 | x, here (1, 1) on the 2x2 picture.
		image.Parent.Perform(513, 1, 1 << 16 | 1);
		Assert.Empty(commands);
		image.DragEntireArea = true;
		image.Parent.Perform(513, 1, 1 << 16 | 1);
		// The point (5, 5) is outside the image, so the form handles it and no second drag is
		// recorded.
		image.Parent.Perform(513, 1, 5 << 16 | 5);
		Assert.Single(commands);
	}

	/// <summary>
	/// A second image on the form, right of the first, whose own handler records its messages.
	/// </summary>
	static TImage CaptionControl(TKAFormImage image, List<int> own) {
		// Spans x 10 to 13 and y 0 to 3, beside the 2x2 image.
		TImage caption = new TImage(image.Parent) { Parent = image.Parent, Left = 10, Width = 4, Height = 4 };
		caption.WindowProc = (ref TMessage message) => own.Add(message.Msg);
		return caption;
	}

	[Fact]
	public void CaptionBarControlPressDragsAndOtherMessagesReachItsOwnHandler() {
		TKAFormImage image = Place(Picture("##|##"));
		List<int> own = new List<int>();
		TImage caption = CaptionControl(image, own);
		List<int> commands = DragCommands(image.Parent);
		image.CaptionBarControl = caption;
		// The point (11, 2) hits the caption control.
		image.Parent.Perform(513, 1, 2 << 16 | 11);
		caption.Perform(512, 0, 0);
		Assert.Single(commands);
		Assert.Equal(new[] { 512 }, own);
	}

	[Fact]
	public void UnhookingGivesTheCaptionControlItsOwnHandlerBack() {
		TKAFormImage image = Place(Picture("##|##"));
		List<int> own = new List<int>();
		TImage caption = CaptionControl(image, own);
		List<int> commands = DragCommands(image.Parent);
		image.CaptionBarControl = caption;
		// Replacing the caption control unhooks the previous one, so its press reaches its own
		// handler.
		image.CaptionBarControl = new TImage(image.Parent);
		caption.Perform(513, 0, 0);
		image.CaptionBarControl = caption;
		// Freeing the caption notifies the image, which clears CaptionBarControl.
		caption.Free();
		Assert.Null(image.CaptionBarControl);
		caption.Perform(513, 0, 0);
		caption = CaptionControl(image, own);
		image.CaptionBarControl = caption;
		// Freeing the image also unhooks its caption control.
		image.Free();
		caption.Perform(513, 0, 0);
		Assert.Equal(new[] { 513, 513, 513 }, own);
		Assert.Empty(commands);
		image = Place(Picture("##|##"));
		commands = DragCommands(image.Parent);
		// The image as its own caption control drags at (0, 0) even without DragEntireArea.
		image.CaptionBarControl = image;
		image.Parent.Perform(513, 1, 0);
		Assert.Single(commands);
	}
}
