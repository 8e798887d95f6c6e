// Stand-in for the VCL runtime (Borland.Vcl.Graphics): only the members this program calls, on
// System.Drawing bitmaps.
using System;
using System.Drawing;
using System.IO;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Graphics {
	public class Unit {
		public const TColor clNone = (TColor) 0x1FFFFFFF, clWhite = (TColor) 0xFFFFFF;
	}

	/// <summary>
	/// A colour as 0x00BBGGRR, or a special value such as clNone.
	/// </summary>
	public enum TColor {
	}

	public enum TPixelFormat {
		pf24bit
	}

	public abstract class TGraphic {
		public abstract int Width { get; set; }
		public abstract int Height { get; set; }
	}

	public class TCanvas {
		readonly TBitmap FBitmap;
		uint FHandle;

		public TCanvas(TBitmap Bitmap) {
			FBitmap = Bitmap;
		}

		/// <summary>
		/// The DC of the bitmap, for GetPixel and GetClipBox.
		/// </summary>
		public uint Handle {
			get {
				if (FHandle == 0) {
					FHandle = Borland.Vcl.Windows.Unit.NewHandle(FBitmap);
				}
				return FHandle;
			}
		}

		public void Draw(int X, int Y, TGraphic Graphic) {
			using (System.Drawing.Graphics target = System.Drawing.Graphics.FromImage(FBitmap.Image)) {
				target.DrawImage(((TBitmap) Graphic).Image, X, Y, Graphic.Width, Graphic.Height);
			}
		}
	}

	public class TBitmap : TGraphic {
		/// <summary>
		/// The pixels; null while the bitmap is empty.
		/// </summary>
		public Bitmap Image;
		public readonly TCanvas Canvas;
		public TPixelFormat PixelFormat { get; set; }

		public TBitmap() {
			Canvas = new TCanvas(this);
		}

		public override int Width {
			get {
				return Image == null ? 0 : Image.Width;
			}
			set {
				SetSize(value, Height);
			}
		}

		public override int Height {
			get {
				return Image == null ? 0 : Image.Height;
			}
			set {
				SetSize(Width, value);
			}
		}

		/// <summary>
		/// Resizes, keeping the pixels that still fit; a side of 0 is taken as 1 until it is set.
		/// </summary>
		void SetSize(int Width, int Height) {
			Bitmap old = Image;
			Image = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
			if (old != null) {
				using (System.Drawing.Graphics target = System.Drawing.Graphics.FromImage(Image)) {
					target.DrawImage(old, 0, 0, old.Width, old.Height);
				}
			}
		}

		public bool HandleAllocated() {
			return Image != null;
		}

		/// <summary>
		/// Hands the pixels over as a handle for DeleteObject; the bitmap is left empty.
		/// </summary>
		public uint ReleaseHandle() {
			uint handle = Image == null ? 0 : Borland.Vcl.Windows.Unit.NewHandle(Image);
			Image = null;
			return handle;
		}

		public void Assign(TGraphic Source) {
			TBitmap bitmap = Source as TBitmap;
			Image = bitmap == null || bitmap.Image == null ? null : new Bitmap(bitmap.Image);
		}
	}

	public class TPicture {
		public TGraphic Graphic;

		/// <summary>
		/// The picture as a bitmap; a picture with no bitmap is given an empty one.
		/// </summary>
		public TBitmap Bitmap {
			get {
				if (!(Graphic is TBitmap)) {
					Graphic = new TBitmap();
				}
				return (TBitmap) Graphic;
			}
		}

		public int Width {
			get {
				return Graphic == null ? 0 : Graphic.Width;
			}
		}

		public int Height {
			get {
				return Graphic == null ? 0 : Graphic.Height;
			}
		}

		public void Assign(TPicture Source) {
			Graphic = null;
			if (Source.Graphic != null) {
				Bitmap.Assign(Source.Graphic);
			}
		}

		protected internal virtual void DefineProperties(TFiler Filer) {
			Filer.DefineBinaryProperty("Data", ReadData, null, true);
		}

		/// <summary>
		/// Data: the graphic's class name as a short string, then the bitmap's byte count and the
		/// bitmap file. Bitmaps are the only graphics here.
		/// </summary>
		void ReadData(TStream Stream) {
			byte[] data = Stream.ToArray();
			int start = 1 + data[0] + 4;
			using (MemoryStream file = new MemoryStream(data, start, BitConverter.ToInt32(data, start - 4))) {
				Bitmap.Image = new System.Drawing.Bitmap(System.Drawing.Image.FromStream(file));
			}
		}
	}
}
