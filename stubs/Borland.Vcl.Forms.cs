// Stand-in for the VCL runtime (Borland.Vcl.Forms): the application and forms, each form hosted in
// a System.Windows.Forms form and built from its design (the unit's .nfm text form file, embedded
// as a resource).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;

namespace Borland.Vcl.Forms {
	public class Unit {
		public static readonly TApplication Application = new TApplication();
	}

	/// <summary>
	/// Marks the form constructor that reads no design.
	/// </summary>
	public enum __n5282dcb73b7e25acd120ba7d {
	}

	public enum TFormBorderStyle {
		bsNone,
		bsSizeable
	}

	public class TApplication : Component {
		TForm FMainForm;

		public void Initialize() {
		}

		/// <summary>
		/// Creates a form of InstanceClass owned by the application; the first one is the main form.
		/// </summary>
		public void CreateForm(TClass InstanceClass, ref object Reference) {
			Reference = InstanceClass.__n44d8890f883820620ec58307(this);
			if (FMainForm == null) {
				FMainForm = (TForm) Reference;
			}
		}

		/// <summary>
		/// Shows the main form and runs the message loop until it is closed.
		/// </summary>
		public void Run() {
			System.Windows.Forms.Application.Run(FMainForm.FWindow);
		}
	}

	public class TForm : TControl {
		public class __n5b1e0a34e8ae09a62a0eb5a3 : TClass {
			public static __n5b1e0a34e8ae09a62a0eb5a3 __nb235c1e93c71e7796b98d39c = new __n5b1e0a34e8ae09a62a0eb5a3();

			public __n5b1e0a34e8ae09a62a0eb5a3() {
				FInstanceTypeHandle = typeof(TForm).TypeHandle;
			}

			/// <summary>
			/// The constructor that reads no design.
			/// </summary>
			public virtual Object __n031d950c2947446590b0e203(Component AOwner, int Dummy, __n5282dcb73b7e25acd120ba7d marker) {
				return new TForm(AOwner, Dummy, marker);
			}
		}

		internal readonly TFormWindow FWindow;
		public readonly List<TControl> Controls = new List<TControl>();

		/// <summary>
		/// Creates the form and reads its design.
		/// </summary>
		public TForm(Component AOwner)
			: this(AOwner, 0, 0) {
			Stream design = GetType().Assembly.GetManifestResourceStream(GetType().Namespace + ".nfm");
			if (design == null) {
				return;
			}
			List<TControl> loaded = new List<TControl> { this };
			FComponentState |= TComponentState.csLoading;
			using (StreamReader reader = new StreamReader(design)) {
				reader.ReadLine();
				ReadObject(reader, this, loaded);
			}
			foreach (TControl control in loaded) {
				control.Loaded();
			}
		}

		public TForm(Component AOwner, int Dummy, __n5282dcb73b7e25acd120ba7d marker)
			: base(AOwner) {
			FWindow = new TFormWindow(this);
		}

		public IntPtr Handle {
			get {
				return FWindow.Handle;
			}
		}

		public TFormBorderStyle BorderStyle {
			set {
				FWindow.FormBorderStyle = value == TFormBorderStyle.bsNone ? FormBorderStyle.None : FormBorderStyle.Sizable;
			}
		}

		public int ClientWidth {
			set {
				FWindow.ClientSize = new Size(value, FWindow.ClientSize.Height);
			}
		}

		public int ClientHeight {
			set {
				FWindow.ClientSize = new Size(FWindow.ClientSize.Width, value);
			}
		}

		/// <summary>
		/// Reads the body of one object of the design up to its "end": "Name = value" lines and
		/// nested "object Name: TClass" blocks. A nested object is created through the metaclass of
		/// the form's field of that name, stored in that field, and given this form as Parent
		/// before its properties are read.
		/// </summary>
		void ReadObject(StreamReader Reader, TControl Instance, List<TControl> Loaded) {
			for (string line = Reader.ReadLine().Trim(); line != "end"; line = Reader.ReadLine().Trim()) {
				if (line.StartsWith("object ")) {
					FieldInfo field = GetType().GetField(line.Substring(7, line.IndexOf(':') - 7));
					Type meta = field.FieldType.GetNestedTypes().First(type => type.IsSubclassOf(typeof(TClass)));
					TClass metaclass = (TClass) meta.GetFields(BindingFlags.Public | BindingFlags.Static).First(f => f.FieldType == meta).GetValue(null);
					TControl control = (TControl) metaclass.__n44d8890f883820620ec58307(this);
					field.SetValue(this, control);
					control.Parent = this;
					control.FComponentState |= TComponentState.csLoading;
					Loaded.Add(control);
					ReadObject(Reader, control, Loaded);
					continue;
				}
				int equals = line.IndexOf(" = ");
				string value = line.Substring(equals + 3);
				while (value.StartsWith("{") && !value.EndsWith("}")) {
					value += Reader.ReadLine().Trim();
				}
				SetProperty(Instance, line.Substring(0, equals).Split('.'), value);
			}
		}

		/// <summary>
		/// Sets a property by its path (Picture.Data): numbers, True/False, enum names, names of
		/// the form's components. A { hex } value that is no published property goes to the
		/// object's DefineProperties.
		/// </summary>
		void SetProperty(object Instance, string[] Path, string Value) {
			for (int i = 0; i < Path.Length - 1; i++) {
				Instance = Instance.GetType().GetProperty(Path[i]).GetValue(Instance);
			}
			PropertyInfo property = Instance.GetType().GetProperty(Path[Path.Length - 1]);
			if (property == null) {
				string hex = Value.Trim('{', '}');
				byte[] data = Enumerable.Range(0, hex.Length / 2).Select(i => byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber)).ToArray();
				Instance.GetType().GetMethod("DefineProperties", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Instance, new object[] { new TFiler(Path[Path.Length - 1], data) });
			}
			else if (property.PropertyType == typeof(bool)) {
				property.SetValue(Instance, Value == "True");
			}
			else if (property.PropertyType == typeof(int)) {
				property.SetValue(Instance, int.Parse(Value));
			}
			else if (property.PropertyType.IsEnum) {
				property.SetValue(Instance, Enum.Parse(property.PropertyType, Value));
			}
			else {
				property.SetValue(Instance, GetType().GetField(Value).GetValue(this));
			}
		}

		/// <summary>
		/// WM_LBUTTONDOWN (513) goes to the topmost control under the point, through its
		/// WindowProc with the point made relative to it; the form handles it where no control is.
		/// WM_SYSCOMMAND (274) with SC_DRAGMOVE (61458) moves the window with the mouse until the
		/// left button is released.
		/// </summary>
		protected internal override void WndProc(ref TMessage Message) {
			if (Message.Msg == Borland.Vcl.Messages.Unit.WM_SYSCOMMAND && Message.WParam == 61458) {
				FWindow.FDragOffset = new Size(Control.MousePosition) - new Size(FWindow.Location);
				FWindow.Capture = true;
				return;
			}
			int x = (short) Message.LParam, y = Message.LParam >> 16;
			for (int i = Controls.Count - 1; i >= 0 && Message.Msg == Borland.Vcl.Messages.Unit.WM_LBUTTONDOWN; i--) {
				TControl control = Controls[i];
				if (x >= control.Left && y >= control.Top && x < control.Left + control.Width && y < control.Top + control.Height) {
					TMessage message = Message;
					message.LParam = (y - control.Top) << 16 | (x - control.Left);
					control.WindowProc(ref message);
					Message.Result = message.Result;
					return;
				}
			}
			base.WndProc(ref Message);
		}
	}

	/// <summary>
	/// The window of a TForm: its left-button presses go to the form as WM_LBUTTONDOWN, and it
	/// paints the form's images.
	/// </summary>
	internal class TFormWindow : Form {
		readonly TForm FForm;
		internal Size? FDragOffset;

		public TFormWindow(TForm Form) {
			FForm = Form;
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left) {
				FForm.Perform(Borland.Vcl.Messages.Unit.WM_LBUTTONDOWN, 1, e.Y << 16 | e.X);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			if (FDragOffset != null) {
				Location = MousePosition - FDragOffset.Value;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			FDragOffset = null;
			Capture = false;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			foreach (TImage image in FForm.Controls.OfType<TImage>()) {
				Borland.Vcl.Graphics.TBitmap bitmap = image.Picture.Graphic as Borland.Vcl.Graphics.TBitmap;
				TRect rect = image.DestRect();
				if (bitmap != null && bitmap.Image != null) {
					e.Graphics.DrawImage(bitmap.Image, image.Left + rect.Left, image.Top + rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
				}
			}
		}
	}
}
