/*
 * Declares the program's main form and the unit that holds its instance. TForm1 adds one
 * TKAFormImage field and a metaclass, MetaTForm1, whose shared Instance lets CreateForm build the
 * form from its class. The metaclass's two overrides call the matching TForm1 constructors. Unit's
 * static constructor forces the class constructors of the units it depends on, including the
 * form-image unit, before anything here runs, and the startup code stores the created form in
 * Unit.Form1.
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
using BELNOTEC.Utilities.FormImage;

namespace Unit1 {
	public class TForm1 : Borland.Vcl.Forms.TForm {
		[ComVisible(false)]
		[CLSCompliant(false)]
		public partial class MetaTForm1 : Borland.Vcl.Forms.TForm.__n5b1e0a34e8ae09a62a0eb5a3 {
			/// <summary>
			/// Created once by the static constructor and passed to CreateForm at startup.
			/// </summary>
			public static MetaTForm1 Instance;
			public MetaTForm1() {
				FInstanceTypeHandle = typeof(TForm1).TypeHandle;
				FClassParent = Borland.Vcl.Forms.TForm.__n5b1e0a34e8ae09a62a0eb5a3.__nb235c1e93c71e7796b98d39c;
			}
			static MetaTForm1() {
				Instance = new TForm1.MetaTForm1();
				RuntimeHelpers.RunClassConstructor(typeof(TForm1).TypeHandle);
			}
			public override Object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) {
				return new TForm1(AOwner);
			}
			/// <summary>
			/// Builds the form with the second constructor, passing Dummy and marker through
			/// unchanged.
			/// </summary>
			public override Object __n031d950c2947446590b0e203(System.ComponentModel.Component AOwner, [DefaultParameterValue(0)] int Dummy, [In, DefaultParameterValue((Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d) 0)] Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d marker) {
				return new TForm1(AOwner, Dummy, marker);
			}
		}
		/// <summary>
		/// The picture component that shapes this form and lets the user drag it.
		/// </summary>
		public BELNOTEC.Utilities.FormImage.TKAFormImage KAFormImage1;
		public TForm1(System.ComponentModel.Component AOwner)
			: base(AOwner) {
		}
		public TForm1(System.ComponentModel.Component AOwner, [DefaultParameterValue(0)] int Dummy, [In, DefaultParameterValue((Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d) 0)] Borland.Vcl.Forms.__n5282dcb73b7e25acd120ba7d marker)
			: base(AOwner, Dummy, marker) {
		}
		/// <summary>
		/// Makes sure Unit's initialization, and with it the form-image unit's, has run before
		/// TForm1 is used.
		/// </summary>
		static TForm1() {
			RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}

	public class Unit {
		/// <summary>
		/// Set by the startup code after CreateForm returns.
		/// </summary>
		public static TForm1 Form1;
		static Unit() {
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Messages.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Variants.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Graphics.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Controls.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Dialogs.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ExtCtrls.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BELNOTEC.Utilities.FormImage.Unit).TypeHandle);
			Unit1();
		}
		public static void Unit1() {
		}
	}
}
