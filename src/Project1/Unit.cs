/*
 * Starts the program: the static constructor runs the initializers of the units it uses, and Main
 * initializes the application, creates the main form and runs its message loop.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Borland.Delphi.System;
using Borland.Vcl.Forms;
using Unit1;

namespace Project1 {
	public class Unit {
		static Unit() {
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Unit1.Unit).TypeHandle);
		}
		[STAThread]
		public static void Main() {
			Project1();
		}
		[STAThread]
		public static void Project1() {
			Borland.Vcl.Forms.Unit.Application.Initialize();
			// CreateForm fills form by reference, and the result is stored back as Form1.
			object form = Unit1.Unit.Form1;
			Borland.Vcl.Forms.Unit.Application.CreateForm(Unit1.TForm1.MetaTForm1.Instance, ref form);
			Unit1.Unit.Form1 = form as Unit1.TForm1;
			Borland.Vcl.Forms.Unit.Application.Run();
		}
	}
}
