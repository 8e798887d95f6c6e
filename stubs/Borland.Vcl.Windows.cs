// Stand-in for the VCL runtime (Borland.Vcl.Windows, Types, Messages, WinUtils and the units used
// only for their initialisation): the Win32 calls this program makes, done with System.Drawing and
// System.Windows.Forms. GDI handles are numbers into a table: a region handle stands for a
// System.Drawing.Region, a DC handle for a TBitmap's canvas.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Borland.Delphi.System;
using Borland.Vcl.Types;

namespace Borland.Vcl.SysUtils {
	public class Unit {
	}
}

namespace Borland.Vcl.Variants {
	public class Unit {
	}
}

namespace Borland.Vcl.Dialogs {
	public class Unit {
	}
}

namespace Borland.Vcl.Types {
	public class Unit {
	}

	public struct TRect {
		public int Left, Top, Right, Bottom;
	}
}

namespace Borland.Vcl.Messages {
	public class Unit {
		public const int WM_LBUTTONDOWN = 513, WM_SYSCOMMAND = 274;
	}

	public struct TMessage {
		public int Msg, WParam, LParam, Result;
	}
}

namespace Borland.Vcl.WinUtils {
	public class Unit {
	}

	public delegate void TWndMethod(ref Borland.Vcl.Messages.TMessage Message);
}

namespace Borland.Vcl.Windows {
	public class HRGN : Attribute {
	}

	public class Unit {
		public const int RGN_AND = 1, RGN_OR = 2, RGN_DIFF = 4;
		static readonly Dictionary<uint, object> Objects = new Dictionary<uint, object>();
		static uint LastHandle;

		internal static uint NewHandle(object Target) {
			Objects[++LastHandle] = Target;
			return LastHandle;
		}

		public static byte GetRValue(uint RGB) {
			return (byte) RGB;
		}

		public static byte GetGValue(uint RGB) {
			return (byte) (RGB >> 8);
		}

		public static byte GetBValue(uint RGB) {
			return (byte) (RGB >> 16);
		}

		/// <summary>
		/// The pixel as 0x00BBGGRR, or CLR_INVALID (0xFFFFFFFF) outside the bitmap.
		/// </summary>
		public static uint GetPixel(uint DC, int X, int Y) {
			Bitmap image = ((Borland.Vcl.Graphics.TBitmap) Objects[DC]).Image;
			if (image == null || X < 0 || Y < 0 || X >= image.Width || Y >= image.Height) {
				return 0xFFFFFFFF;
			}
			Color pixel = image.GetPixel(X, Y);
			return (uint) (pixel.R | pixel.G << 8 | pixel.B << 16);
		}

		/// <summary>
		/// A bitmap's DC clips to the bitmap's bounds; Right and Bottom are exclusive.
		/// </summary>
		public static void GetClipBox(uint DC, out TRect Rect) {
			Borland.Vcl.Graphics.TBitmap bitmap = (Borland.Vcl.Graphics.TBitmap) Objects[DC];
			Rect = new TRect { Right = bitmap.Width, Bottom = bitmap.Height };
		}

		/// <summary>
		/// A rectangle as a path region: libgdiplus combines path regions correctly, but loses
		/// rectangles when it subtracts regions made from rectangles.
		/// </summary>
		static Region RectRegion(int Left, int Top, int Right, int Bottom) {
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(Rectangle.FromLTRB(Left, Top, Right, Bottom));
			return new Region(path);
		}

		public static uint CreateRectRgn(int Left, int Top, int Right, int Bottom) {
			return NewHandle(RectRegion(Left, Top, Right, Bottom));
		}

		public static uint CreateRectRgnIndirect(ref TRect Rect) {
			return CreateRectRgn(Rect.Left, Rect.Top, Rect.Right, Rect.Bottom);
		}

		public static void CombineRgn(uint Dest, uint Source1, uint Source2, int Mode) {
			Region result = ((Region) Objects[Source1]).Clone();
			Region other = (Region) Objects[Source2];
			if (Mode == RGN_AND) {
				result.Intersect(other);
			}
			else if (Mode == RGN_OR) {
				result.Union(other);
			}
			else {
				result.Exclude(other);
			}
			Objects[Dest] = result;
		}

		/// <summary>
		/// Win32 region data: a 32-byte header (its size, type 1, rectangle count, the rectangles'
		/// byte size, the bounding rectangle), then each rectangle as four int32. Returns the size
		/// needed; the data is written only when Count is enough.
		/// </summary>
		public static uint GetRegionData(uint Rgn, uint Count, IntPtr Data) {
			Rectangle[] rects = ((Region) Objects[Rgn]).GetRegionScans(new Matrix()).Select(Rectangle.Round).ToArray();
			uint size = (uint) (32 + 16 * rects.Length);
			if (Data != IntPtr.Zero && Count >= size) {
				Rectangle bounds = rects.Length == 0 ? Rectangle.Empty : rects.Aggregate(Rectangle.Union);
				List<int> words = new List<int> { 32, 1, rects.Length, 16 * rects.Length, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom };
				foreach (Rectangle rect in rects) {
					words.AddRange(new[] { rect.Left, rect.Top, rect.Right, rect.Bottom });
				}
				Marshal.Copy(words.ToArray(), 0, Data, words.Count);
			}
			return size;
		}

		/// <summary>
		/// Builds a region from region data as GetRegionData writes it; 0 when Count is too small
		/// for the header.
		/// </summary>
		public static uint ExtCreateRegion(IntPtr XForm, uint Count, IntPtr Data) {
			if (Count < 32) {
				return 0;
			}
			int[] words = new int[Count / 4];
			Marshal.Copy(Data, words, 0, words.Length);
			Region region = RectRegion(0, 0, 0, 0);
			for (int i = 8; i < 8 + 4 * words[2]; i += 4) {
				region.Union(RectRegion(words[i], words[i + 1], words[i + 2], words[i + 3]));
			}
			return NewHandle(region);
		}

		static readonly Dictionary<IntPtr, uint> WindowRegions = new Dictionary<IntPtr, uint>();

		/// <summary>
		/// The window takes the region handle over and deletes the one it held before; 0 gives it
		/// back its full rectangle.
		/// </summary>
		public static void SetWindowRgn(IntPtr Wnd, uint Rgn, LongBool Redraw) {
			Control window = Control.FromHandle(Wnd);
			window.Region = Rgn == 0 ? null : (Region) Objects[Rgn];
			uint old;
			if (WindowRegions.TryGetValue(Wnd, out old) && old != Rgn) {
				DeleteObject(old);
			}
			WindowRegions[Wnd] = Rgn;
			if (Redraw.Value != 0) {
				window.Invalidate();
			}
		}

		public static void DeleteObject(uint Handle) {
			object target;
			if (Objects.TryGetValue(Handle, out target)) {
				Objects.Remove(Handle);
				(target as IDisposable)?.Dispose();
			}
		}

		public static void ReleaseCapture() {
			foreach (Form form in System.Windows.Forms.Application.OpenForms) {
				form.Capture = false;
			}
		}
	}
}
