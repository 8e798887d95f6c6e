// Stand-in for the VCL runtime (Borland.Vcl.Controls and ExtCtrls): only the members this program
// calls. Controls have no window of their own: their form routes mouse messages to them and paints
// its images.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Graphics;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;
using Borland.Vcl.WinUtils;

namespace Borland.Vcl.Controls {
	public class Unit {
	}

	public enum TMouseButton {
		mbLeft
	}

	public class TControl : Component {
		internal TComponentState FComponentState;
		readonly List<TControl> FFreeNotifies = new List<TControl>();
		Borland.Vcl.Forms.TForm FParent;
		/// <summary>
		/// Every message to the control goes through WindowProc; it starts as WndProc and can be
		/// replaced to hook the control.
		/// </summary>
		public TWndMethod WindowProc;
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }

		public TControl(Component AOwner) {
			WindowProc = WndProc;
		}

		public Borland.Vcl.Forms.TForm Parent {
			get {
				return FParent;
			}
			set {
				FParent = value;
				FParent.Controls.Add(this);
			}
		}

		/// <summary>
		/// Sends a message through WindowProc and returns its result.
		/// </summary>
		public int Perform(int Msg, int WParam, int LParam) {
			TMessage message = new TMessage { Msg = Msg, WParam = WParam, LParam = LParam };
			WindowProc(ref message);
			return message.Result;
		}

		/// <summary>
		/// WM_LBUTTONDOWN (513) becomes MouseDown at the point in LParam (y &lt;&lt; 16 | x).
		/// </summary>
		protected internal virtual void WndProc(ref TMessage Message) {
			if (Message.Msg == Borland.Vcl.Messages.Unit.WM_LBUTTONDOWN) {
				MouseDown(TMouseButton.mbLeft, 0, (short) Message.LParam, Message.LParam >> 16);
			}
		}

		protected internal virtual void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y) {
		}

		/// <summary>
		/// AComponent is told through Notification(opRemove) when this control is destroyed.
		/// </summary>
		public void FreeNotification(Component AComponent) {
			FFreeNotifies.Add((TControl) AComponent);
		}

		protected internal virtual void Notification(Component AComponent, TOperation Operation) {
		}

		protected internal virtual void Loaded() {
			FComponentState &= ~TComponentState.csLoading;
		}

		protected internal virtual void DefineProperties(TFiler Filer) {
		}

		public virtual void Destroy() {
			foreach (TControl control in FFreeNotifies) {
				control.Notification(this, TOperation.opRemove);
			}
			if (FParent != null) {
				FParent.Controls.Remove(this);
			}
		}

		/// <summary>
		/// Free and Dispose destroy the control.
		/// </summary>
		protected override void Dispose(bool Disposing) {
			if (Disposing) {
				Destroy();
			}
			base.Dispose(Disposing);
		}
	}
}

namespace Borland.Vcl.ExtCtrls {
	using Borland.Vcl.Controls;

	public class Unit {
	}

	public class TImage : TControl {
		public class __n6286b23cf01703ff235a3721 : TClass {
			public static __n6286b23cf01703ff235a3721 __nb235c1e93c71e7796b98d39c = new __n6286b23cf01703ff235a3721();

			public __n6286b23cf01703ff235a3721() {
				FInstanceTypeHandle = typeof(TImage).TypeHandle;
			}
		}

		public TPicture Picture { get; } = new TPicture();

		public TImage(Component AOwner)
			: base(AOwner) {
		}

		/// <summary>
		/// Where the picture is drawn, in the image's own coordinates: at its top left, unscaled.
		/// </summary>
		public TRect DestRect() {
			return new TRect { Right = Picture.Width, Bottom = Picture.Height };
		}
	}
}
