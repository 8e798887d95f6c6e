/*
 * Shapes a form's window from a picture and lets the user drag the form by it. Changing Picture,
 * Color, ColorMatching, ColorSimilarity or ColorArray outside loading calls ApplyFormShape, whose
 * GetFormRegion scans the 24-bit copy BmpRepresentation with IsInvisible and keeps the region only
 * as raw bytes in F_RGNData and F_RGNSize. F_Set_Active rebuilds a region from those bytes and
 * gives it to the parent window. DefineProperties stores the bytes and the color list with the
 * form, so Loaded can skip the scan. Left-button presses on a hooked caption control, or on the
 * image itself, reach MouseDown, which starts a system drag of the form.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Borland.Delphi.System;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Windows;
using Borland.Vcl.Messages;
using Borland.Vcl.Variants;
using Borland.Vcl.Classes;
using Borland.Vcl.Graphics;
using Borland.Vcl.Controls;
using Borland.Vcl.Forms;
using Borland.Vcl.Dialogs;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.Types;

namespace BELNOTEC.Utilities.FormImage {
	/// <summary>
	/// Chooses how IsInvisible decides that a pixel is see-through: against Color or against every
	/// entry of ColorArray, either exactly or within the ColorSimilarity tolerance.
	/// </summary>
	public enum TColorMatching : byte {
		Exact,
		Similar,
		ExactColorArray,
		SimilarColorArray
	}

	public partial class TKAFormImage : Borland.Vcl.ExtCtrls.TImage {
		[CLSCompliant(false)]
		[ComVisible(false)]
		public partial class MetaTKAFormImage : Borland.Vcl.ExtCtrls.TImage.__n6286b23cf01703ff235a3721 {
			/// <summary>
			/// Single shared metaclass object, created by the static constructor below.
			/// </summary>
			public static MetaTKAFormImage Instance;
			public MetaTKAFormImage() {
				// Ties this metaclass to TKAFormImage as its instance type and to TImage's
				// metaclass as its parent.
				FInstanceTypeHandle = typeof(TKAFormImage).TypeHandle;
				FClassParent = Borland.Vcl.ExtCtrls.TImage.__n6286b23cf01703ff235a3721.__nb235c1e93c71e7796b98d39c;
			}
			/// <summary>
			/// Creates Instance first, then forces TKAFormImage's class constructor, which in turn
			/// runs the unit's initialization.
			/// </summary>
			static MetaTKAFormImage() {
				Instance = new TKAFormImage.MetaTKAFormImage();
				RuntimeHelpers.RunClassConstructor(typeof(TKAFormImage).TypeHandle);
			}
			/// <summary>
			/// Returns a new TKAFormImage for the given owner, so code that holds only the
			/// metaclass can build the component.
			/// </summary>
			public override Object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) {
				return new TKAFormImage(AOwner);
			}
		}
		/// <summary>
		/// The see-through color; clNone makes F_Set_Active remove the shape instead of applying
		/// it.
		/// </summary>
		internal TColor F_Color;
		internal Borland.Vcl.Controls.TControl F_Control;
		internal bool F_Active;
		/// <summary>
		/// Region outline in the byte layout that GetRegionData produces; F_RGNSize is its length,
		/// and 0 means no shape has been computed or loaded.
		/// </summary>
		internal byte[] F_RGNData;
		internal int F_RGNSize;
		/// <summary>
		/// Reused by the Shape property on every read and write, so no new stream is allocated.
		/// </summary>
		internal TMemoryStream F_Shape;
		internal bool F_All;
		/// <summary>
		/// True when the next MouseDown should drag the form; a hooked left-button press sets it,
		/// and each press resets it to F_All.
		/// </summary>
		internal bool F_InMouse;
		/// <summary>
		/// The hooked control's own handler, put back when the hook is removed; null means no hook
		/// is installed.
		/// </summary>
		internal Borland.Vcl.WinUtils.TWndMethod F_OldWndProc;
		/// <summary>
		/// F_Color as a 0x00BBGGRR number, which F_Set_Color splits into IPixR, IPixG and IPixB so
		/// IsInvisible does not unpack it for every pixel.
		/// </summary>
		internal uint F_Invisible;
		internal TColorMatching F_ColorMatching;
		internal byte IPixR;
		internal byte IPixG;
		internal byte IPixB;
		internal int F_Similarity;
		/// <summary>
		/// Holds colors as boxed values; IsInvisible reads each one as a 0x00BBGGRR integer.
		/// </summary>
		internal Borland.Vcl.Classes.TList F_ColorArray;
		/// <summary>
		/// 24-bit copy of the picture that GetFormRegion reads pixels from; graphics that are not
		/// bitmaps are drawn into it.
		/// </summary>
		public Borland.Vcl.Graphics.TBitmap BmpRepresentation;
		/// <summary>
		/// Set once Destroy has run, so a second Free does nothing.
		/// </summary>
		internal bool Disposed_;
		internal Borland.Vcl.Graphics.TPicture F_Get_Picture() {
			return base.Picture;
		}
		internal void F_Set_Picture(Borland.Vcl.Graphics.TPicture Value) {
			// Other graphics (icons, metafiles) are assigned as they are; an empty picture or a bitmap
			// with no allocated handle clears the image and releases the current handle instead.
			if (Value.Graphic != null && !(Value.Graphic is Borland.Vcl.Graphics.TBitmap) || Value.Bitmap != null && Value.Bitmap.HandleAllocated()) {
				this.Picture.Assign(Value);
			}
			else {
				uint handle = this.Picture.Bitmap.ReleaseHandle();
				Borland.Vcl.Windows.Unit.DeleteObject(handle);
				this.Picture.Bitmap.Assign(null);
			}
			// This step is skipped while the form is being read, because Loaded does the rebuild
			// once all properties are in.
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csLoading) == 0) {
				if (this.Picture.Graphic is Borland.Vcl.Graphics.TBitmap) {
					this.BmpRepresentation.Assign(this.Picture.Graphic);
				}
				else {
					// Icons and metafiles are rendered at their own size, so the pixel scan sees
					// the same outline that is shown.
					this.BmpRepresentation.Width = this.Picture.Graphic.Width;
					this.BmpRepresentation.Height = this.Picture.Graphic.Height;
					this.BmpRepresentation.Canvas.Draw(0, 0, this.Picture.Graphic);
				}
				this.ApplyFormShape();
				if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0 && this.F_Active == true) {
					this.F_Set_Active(this.F_Active);
				}
			}
		}
		internal void F_Set_Color(Borland.Vcl.Graphics.TColor Value) {
			this.F_Color = Value;
			// Example: a color of 0x0000FF gives IPixR 255, IPixG 0 and IPixB 0, since GetRValue
			// takes the lowest byte.
			this.F_Invisible = (uint) this.F_Color;
			this.IPixR = Borland.Vcl.Windows.Unit.GetRValue(this.F_Invisible);
			this.IPixG = Borland.Vcl.Windows.Unit.GetGValue(this.F_Invisible);
			this.IPixB = Borland.Vcl.Windows.Unit.GetBValue(this.F_Invisible);
			// During loading the properties arrive in any order, so shaping waits for Loaded.
			// Otherwise the region bytes are rebuilt and, if Active at run time, passed to the
			// window again.
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csLoading) == 0) {
				this.ApplyFormShape();
				if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0 && this.F_Active == true) {
					this.F_Set_Active(this.F_Active);
				}
			}
		}
		internal void F_Set_Control(Borland.Vcl.Controls.TControl Value) {
			// The previous control is unhooked before the new one is taken, so no control keeps
			// pointing at ControlWindowProc.
			if (this.F_OldWndProc != null) {
				this.F_Control.WindowProc = this.F_OldWndProc;
			}
			this.F_OldWndProc = null;
			this.F_Control = Value;
			// Naming the image itself turns on DragEntireArea instead of installing a hook, since
			// its own MouseDown already receives the presses.
			if (object.Equals(Value, this)) {
				this.F_Set_All(true);
			}
			else if (this.F_Control != null) {
				// Asks to be told when the control is freed, so Notification can drop the
				// reference and the hook.
				this.F_Control.FreeNotification(this);
				// Only a running program hooks the control; at design time the control keeps its
				// own handler.
				if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0) {
					this.F_OldWndProc = this.F_Control.WindowProc;
					this.F_Control.WindowProc = this.ControlWindowProc;
				}
			}
		}
		internal Borland.Vcl.Classes.TMemoryStream F_Get_Shape() {
			// The stream is refreshed from the current region data on every read, and handed out
			// from its start.
			this.F_Shape.Size = 0L;
			this.SaveRGNToStream(this.F_Shape);
			this.F_Shape.Position = 0L;
			return this.F_Shape;
		}
		internal void F_Set_Shape(Borland.Vcl.Classes.TMemoryStream Value) {
			// LoadFromStream copies Value's contents into the reused stream, which
			// LoadRGNFromStream then parses from its start.
			this.F_Shape.Position = 0L;
			this.F_Shape.LoadFromStream(Value);
			this.LoadRGNFromStream(this.F_Shape);
		}
		internal void F_Set_All(bool Value) {
			this.F_All = Value;
			// Resetting F_InMouse lets the very next press on the image drag the form when
			// DragEntireArea is true.
			this.F_InMouse = this.F_All;
		}
		internal void F_Set_ColorMatching(BELNOTEC.Utilities.FormImage.TColorMatching Value) {
			this.F_ColorMatching = Value;
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csLoading) == 0) {
				this.ApplyFormShape();
				if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0 && this.F_Active == true) {
					this.F_Set_Active(this.F_Active);
				}
			}
		}
		internal void F_Set_Similarity(int Value) {
			this.F_Similarity = Value;
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csLoading) == 0) {
				// The tolerance matters only in the Similar modes, so other modes keep their
				// current region.
				if (this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.Similar || this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.SimilarColorArray) {
					this.ApplyFormShape();
				}
				if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0 && this.F_Active == true) {
					this.F_Set_Active(this.F_Active);
				}
			}
		}
		internal void F_Set_ColorArray(Borland.Vcl.Classes.TList Value) {
			// The caller's list object is not kept; its items are added to the component's own
			// list.
			this.F_ColorArray.Clear();
			for (int i = 0; i <= Value.Count - 1; i++) {
				this.F_ColorArray.Add(Value.get_Items(i));
			}
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csLoading) == 0) {
				// Only the array modes use the list, so only they rebuild the shape.
				if (this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.ExactColorArray || this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.SimilarColorArray) {
					this.ApplyFormShape();
				}
				if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0 && this.F_Active == true) {
					this.F_Set_Active(this.F_Active);
				}
			}
		}
		internal void F_Set_Active(bool Value) {
			this.F_Active = Value;
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & (Borland.Vcl.Classes.TComponentState.csDesigning | Borland.Vcl.Classes.TComponentState.csLoading)) == 0) {
				// Shaping is on only when Active and Color is not clNone; otherwise the window
				// region is removed and the whole window shows.
				if (this.F_Active == true && this.F_Color != Borland.Vcl.Graphics.Unit.clNone) {
					uint region;
					IntPtr buffer;
					// ExtCreateRegion needs the bytes in unmanaged memory, so they go into a
					// temporary block that is freed as soon as the region exists.
					buffer = Marshal.AllocHGlobal(this.F_RGNData == null ? 0 : this.F_RGNData.Length);
					try {
						Marshal.Copy(this.F_RGNData, 0, buffer, this.F_RGNData == null ? 0 : this.F_RGNData.Length);
						// With no transform the stored coordinates are used as they are; F_RGNSize
						// gives the byte count.
						region = Borland.Vcl.Windows.Unit.ExtCreateRegion(IntPtr.Zero, (uint) this.F_RGNSize, buffer);
					}
					finally {
						Marshal.FreeHGlobal(buffer);
					}
					// A true redraw flag repaints the window right away with the new outline. The
					// window now owns the region, so it is not deleted here.
					Borland.Vcl.Windows.Unit.SetWindowRgn(this.Parent.Handle, region, unchecked((LongBool) (-1)));
				}
				else {
					// A zero region handle removes any shape from the window.
					Borland.Vcl.Windows.Unit.SetWindowRgn(this.Parent.Handle, 0, unchecked((LongBool) (-1)));
				}
			}
		}
		[return: Borland.Vcl.Windows.HRGN()]
		protected internal uint GetFormRegion() {
			int x, y;
			// Pixels are read from BmpRepresentation's canvas and the scan is bounded by its clip
			// box, so the region is in bitmap coordinates.
			uint dc = this.BmpRepresentation.Canvas.Handle;
			uint spanRgn;
			uint formRgn;
			TRect clipBox;
			Borland.Vcl.Windows.Unit.GetClipBox(dc, out clipBox);
			// Starts empty and collects the see-through runs of every row.
			formRgn = Borland.Vcl.Windows.Unit.CreateRectRgn(0, 0, 0, 0);
			int spanStart;
			IntPtr buffer;
			uint boundsRgn;
			uint clipRgn;
			uint imageRgn;
			int bottom = clipBox.Bottom;
			y = clipBox.Top;
			if (bottom >= y) {
				// Raising bottom by one makes the do-while stop after the row at clipBox.Bottom
				// has been scanned.
				bottom ++;
				do {
					x = clipBox.Left;
					while (x <= clipBox.Right) {
						// Example for a row whose pixels 0 to 4 are see-through, see-through,
						// drawn, drawn, see-through: the run 0 to 2 is added, x skips the drawn
						// pixels to 4, then the run 4 to 5 is added. When a row starts with a
						// drawn pixel, the first run is empty and adds nothing.
						spanStart = x;
						while (IsInvisible(Borland.Vcl.Windows.Unit.GetPixel(dc, x, y)) && x <= clipBox.Right) {
							x ++;
						}
						// Each run is one pixel tall, and its right edge x is exclusive.
						spanRgn = Borland.Vcl.Windows.Unit.CreateRectRgn(spanStart, y, x, y + 1);
						Borland.Vcl.Windows.Unit.CombineRgn(formRgn, formRgn, spanRgn, Borland.Vcl.Windows.Unit.RGN_OR);
						Borland.Vcl.Windows.Unit.DeleteObject(spanRgn);
						while (!IsInvisible(Borland.Vcl.Windows.Unit.GetPixel(dc, x, y)) && x <= clipBox.Right) {
							x ++;
						}
					}
					y ++;
				} while (!(y == bottom));
			}
			// boundsRgn becomes the overlap of the clip box and the rectangle where the picture is
			// drawn.
			boundsRgn = Borland.Vcl.Windows.Unit.CreateRectRgn(0, 0, 0, 0);
			clipRgn = Borland.Vcl.Windows.Unit.CreateRectRgnIndirect(ref clipBox);
			TRect destRect = this.DestRect();
			imageRgn = Borland.Vcl.Windows.Unit.CreateRectRgnIndirect(ref destRect);
			Borland.Vcl.Windows.Unit.CombineRgn(boundsRgn, clipRgn, imageRgn, Borland.Vcl.Windows.Unit.RGN_AND);
			// Subtracting the see-through runs from that overlap leaves only the drawn pixels,
			// which is the outline returned.
			Borland.Vcl.Windows.Unit.CombineRgn(formRgn, boundsRgn, formRgn, Borland.Vcl.Windows.Unit.RGN_DIFF);
			Borland.Vcl.Windows.Unit.DeleteObject(boundsRgn);
			Borland.Vcl.Windows.Unit.DeleteObject(clipRgn);
			Borland.Vcl.Windows.Unit.DeleteObject(imageRgn);
			// Cleared first so that an empty region leaves no earlier bytes behind.
			this.F_RGNData = new byte[0];
			this.F_RGNSize = 0;
			// Called with a zero size, GetRegionData returns the byte count it needs; the second
			// call fills a buffer of that size.
			this.F_RGNSize = (int) Borland.Vcl.Windows.Unit.GetRegionData(formRgn, 0, IntPtr.Zero);
			if (this.F_RGNSize > 0) {
				this.F_RGNData = new byte[this.F_RGNSize];
				buffer = Marshal.AllocHGlobal(this.F_RGNSize);
				try {
					Borland.Vcl.Windows.Unit.GetRegionData(formRgn, (uint) this.F_RGNSize, buffer);
					Marshal.Copy(buffer, this.F_RGNData, 0, this.F_RGNSize);
				}
				finally {
					Marshal.FreeHGlobal(buffer);
				}
			}
			// The caller owns the returned handle and must delete it.
			return formRgn;
		}
		/// <summary>
		/// Whether a pixel (0x00BBGGRR) is see-through: its red, green and blue match Color's
		/// (Exact, Similar) or one of ColorArray's (ExactColorArray, SimilarColorArray). In the
		/// Similar modes each may differ by up to (100 - ColorSimilarity) * 255 / 100.
		/// </summary>
		protected internal bool IsInvisible(uint Pixel) {
			// Stays 0 in the exact modes, so IsNear then requires all three channels to be equal.
			int tolerance = 0;
			if (this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.Similar || this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.SimilarColorArray) {
				// Example: ColorSimilarity 75 gives (100 - 75) * 255 / 100 = 63 after integer
				// division, and 100 gives 0.
				tolerance = (100 - this.F_Similarity) * 255 / 100;
			}
			if (this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.Exact || this.F_ColorMatching == BELNOTEC.Utilities.FormImage.TColorMatching.Similar) {
				return this.IsNear(Pixel, this.IPixR, this.IPixG, this.IPixB, tolerance);
			}
			// The array modes return true at the first matching list color; with an empty list
			// every pixel counts as drawn.
			for (int index = 0; index <= this.F_ColorArray.Count - 1; index++) {
				uint color = (uint) (int) this.F_ColorArray.get_Items(index);
				if (this.IsNear(Pixel, Borland.Vcl.Windows.Unit.GetRValue(color), Borland.Vcl.Windows.Unit.GetGValue(color), Borland.Vcl.Windows.Unit.GetBValue(color), tolerance)) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The byte channels are subtracted as int, so a difference can be negative before
		/// Math.Abs. Example: a red of 200 against 180 passes a tolerance of 63, while 200 against
		/// 100 fails.
		/// </summary>
		internal bool IsNear(uint Pixel, byte R, byte G, byte B, int Tolerance) {
			return Math.Abs(Borland.Vcl.Windows.Unit.GetRValue(Pixel) - R) <= Tolerance && Math.Abs(Borland.Vcl.Windows.Unit.GetGValue(Pixel) - G) <= Tolerance && Math.Abs(Borland.Vcl.Windows.Unit.GetBValue(Pixel) - B) <= Tolerance;
		}
		protected internal override void Loaded() {
			base.Loaded();
			if ((Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this) & Borland.Vcl.Classes.TComponentState.csDesigning) == 0) {
				// If no FormShape bytes were read from the stored form, the region is built from
				// the picture now.
				if (this.F_RGNSize == 0) {
					this.ApplyFormShape();
				}
				// The setters skipped applying the region during loading, so it is applied here.
				if (this.F_Active) {
					this.F_Set_Active(true);
				}
			}
		}
		protected internal override void Notification(System.ComponentModel.Component AComponent, Borland.Vcl.Classes.TOperation Operation) {
			base.Notification(AComponent, Operation);
			// Only the freeing of the hooked control matters here: its handler is put back and the
			// reference cleared.
			if (Operation == Borland.Vcl.Classes.TOperation.opRemove && this.F_Control != null && object.Equals(AComponent, this.F_Control)) {
				if (this.F_OldWndProc != null) {
					this.F_Control.WindowProc = this.F_OldWndProc;
				}
				this.F_OldWndProc = null;
				this.F_Control = null;
			}
		}
		protected internal override void DefineProperties(Borland.Vcl.Classes.TFiler Filer) {
			base.DefineProperties(Filer);
			// Both blocks are saved with the form; a stored region lets Loaded skip rescanning the
			// picture.
			Filer.DefineBinaryProperty("FormShape", this.LoadRGNFromStream, this.SaveRGNToStream, true);
			Filer.DefineBinaryProperty("ColorArrayData", this.LoadListFromStream, this.SaveListToStream, true);
		}
		protected internal void ControlWindowProc(ref TMessage Message) {
			// A left-button press is sent to this image so that MouseDown starts the drag;
			// every other message goes to the control's own handler.
			if (Message.Msg == Borland.Vcl.Messages.Unit.WM_LBUTTONDOWN) {
				this.F_InMouse = true;
				this.WndProc(ref Message);
			}
			else {
				// F_OldWndProc is always set by F_Set_Control before this hook is installed.
				this.F_OldWndProc.Invoke(ref Message);
			}
		}
		protected internal override void MouseDown(Borland.Vcl.Controls.TMouseButton Button, TShiftState Shift, int X, int Y) {
			if (this.F_InMouse) {
				// Releasing capture lets the system drag take over the mouse from this control.
				Borland.Vcl.Windows.Unit.ReleaseCapture();
				// 61458 asks Windows to start dragging the form from the current mouse position.
				this.Parent.Perform(Borland.Vcl.Messages.Unit.WM_SYSCOMMAND, 61458, 0);
			}
			else {
				base.MouseDown(Button, Shift, X, Y);
			}
			// After each press the flag falls back to DragEntireArea, so a forwarded press drags
			// only once.
			this.F_InMouse = this.F_All;
		}
		public TKAFormImage(System.ComponentModel.Component AOwner)
			: base(AOwner) {
			this.F_ColorArray = new Borland.Vcl.Classes.TList();
			// F_Set_Color fills the channel bytes; with no parent form yet, its ApplyFormShape
			// call does nothing.
			this.F_Set_Color(Borland.Vcl.Graphics.Unit.clWhite);
			this.F_Control = null;
			this.F_Active = true;
			this.F_OldWndProc = null;
			this.F_RGNSize = 0;
			this.F_All = false;
			this.F_InMouse = false;
			this.F_Shape = new Borland.Vcl.Classes.TMemoryStream();
			// Defaults: white is see-through, exact matching, similarity 75 and shaping active.
			this.F_ColorMatching = TColorMatching.Exact;
			this.F_Similarity = 75;
			this.F_RGNData = new byte[0];
			this.BmpRepresentation = new Borland.Vcl.Graphics.TBitmap();
			this.BmpRepresentation.PixelFormat = Borland.Vcl.Graphics.TPixelFormat.pf24bit;
		}
		public override void Destroy() {
			if (!Disposed_) {
				this.F_ColorArray.Free();
				this.F_Shape.Free();
				this.BmpRepresentation.Free();
				// The hooked control gets its own handler back before the image goes away.
				if (this.F_OldWndProc != null) {
					this.F_Control.WindowProc = this.F_OldWndProc;
				}
				base.Destroy();
				Disposed_ = true;
			}
		}
		public void SaveRGNToStream(Borland.Vcl.Classes.TStream S) {
			// Layout: a 4-byte length followed by that many region bytes. Nothing is written when
			// there is no region, which LoadRGNFromStream reads back as empty.
			if (this.F_RGNSize != 0) {
				S.Write(this.F_RGNSize, 4);
				S.Write(this.F_RGNData, this.F_RGNSize);
			}
		}
		public void LoadRGNFromStream(Borland.Vcl.Classes.TStream S) {
			// An empty stream also removes the shape from the parent window at once.
			if (S.Size == 0L) {
				this.F_RGNData = new byte[0];
				this.F_RGNSize = 0;
				Borland.Vcl.Windows.Unit.SetWindowRgn(this.Parent.Handle, 0, unchecked((LongBool) (-1)));
			}
			else {
				this.F_RGNSize = 0;
				S.Position = 0L;
				S.Read(ref this.F_RGNSize, 4);
				// A negative stored length gives an empty array instead of an error.
				Array.Resize(ref this.F_RGNData, Math.Max(this.F_RGNSize, 0));
				S.Read(ref this.F_RGNData, this.F_RGNSize);
			}
		}
		public void SaveListToStream(Borland.Vcl.Classes.TStream S) {
			// Layout: a 4-byte count, then each color as 4 bytes; nothing is written for an empty
			// list. Example: two colors take 12 bytes.
			int item = this.F_ColorArray.Count;
			if (item != 0) {
				S.Write(item, 4);
				for (int index = 0; index <= this.F_ColorArray.Count - 1; index++) {
					item = (int) this.F_ColorArray.get_Items(index);
					S.Write(item, 4);
				}
			}
		}
		public void LoadListFromStream(Borland.Vcl.Classes.TStream S) {
			int index, last;
			uint count = 0;
			int color = 0;
			if (S.Size == 0L) {
				this.F_ColorArray.Clear();
			}
			else {
				// The loop runs count times, from 1 through count.
				S.Read(ref count, 4);
				for (index = 1, last = (int) count; index <= last; index ++) {
					S.Read(ref color, 4);
					this.F_ColorArray.Add((TColor) color);
				}
			}
		}
		public void ApplyFormShape() {
			uint region;
			// A parent form is required; without one no region is built.
			if (this.Picture != null && this.Parent is Borland.Vcl.Forms.TForm) {
				region = this.GetFormRegion();
				// Only the cached bytes are needed, so the handle from GetFormRegion is freed at
				// once; F_Set_Active builds the window's own region from the bytes.
				Borland.Vcl.Windows.Unit.DeleteObject(region);
			}
		}
		/// <summary>
		/// Reading returns a freshly serialized copy of the region; writing loads a region in the
		/// same layout.
		/// </summary>
		[Browsable(false)]
		public Borland.Vcl.Classes.TMemoryStream Shape {
			get {
				return this.F_Get_Shape();
			}
			set {
				this.F_Set_Shape(value);
			}
		}
		[Browsable(true)]
		public Borland.Vcl.Graphics.TPicture Picture {
			get {
				return this.F_Get_Picture();
			}
			set {
				this.F_Set_Picture(value);
			}
		}
		[Browsable(true)]
		public TColor Color {
			get {
				return this.F_Color;
			}
			set {
				this.F_Set_Color(value);
			}
		}
		[Browsable(true)]
		public Borland.Vcl.Classes.TList ColorArray {
			get {
				return this.F_ColorArray;
			}
			set {
				this.F_Set_ColorArray(value);
			}
		}
		[Browsable(true)]
		public BELNOTEC.Utilities.FormImage.TColorMatching ColorMatching {
			get {
				return this.F_ColorMatching;
			}
			set {
				this.F_Set_ColorMatching(value);
			}
		}
		[Browsable(true)]
		public int ColorSimilarity {
			get {
				return this.F_Similarity;
			}
			set {
				this.F_Set_Similarity(value);
			}
		}
		/// <summary>
		/// Control whose left-button presses drag the form; setting it to this image turns on
		/// DragEntireArea.
		/// </summary>
		[Browsable(true)]
		public Borland.Vcl.Controls.TControl CaptionBarControl {
			get {
				return this.F_Control;
			}
			set {
				this.F_Set_Control(value);
			}
		}
		[Browsable(true)]
		public bool DragEntireArea {
			get {
				return this.F_All;
			}
			set {
				this.F_Set_All(value);
			}
		}
		/// <summary>
		/// At run time, setting it applies or removes the window shape at once.
		/// </summary>
		[Browsable(true)]
		public bool Active {
			get {
				return this.F_Active;
			}
			set {
				this.F_Set_Active(value);
			}
		}
		/// <summary>
		/// Runs the unit's initialization before the class is first used.
		/// </summary>
		static TKAFormImage() {
			RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}

	public class Unit {
		/// <summary>
		/// Forces the class constructors of the units this one depends on, in this order, then
		/// calls the unit's own initialization method.
		/// </summary>
		static Unit() {
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Messages.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Graphics.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Controls.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Dialogs.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ExtCtrls.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.WinUtils.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Types.Unit).TypeHandle);
			FormImage();
		}
		public static void FormImage() {
		}
	}
}
