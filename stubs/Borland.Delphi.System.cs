// Stand-in for the VCL runtime (Borland.Delphi.System): only the members this program calls.
using System;
using System.ComponentModel;

namespace Borland.Delphi.System {
	public class Unit {
	}

	/// <summary>
	/// A Win32 BOOL: any value but 0 is true.
	/// </summary>
	public struct LongBool {
		public int Value;
		public static explicit operator LongBool(int Value) {
			return new LongBool { Value = Value };
		}
	}

	/// <summary>
	/// Metaclass base: a class reference that creates instances of FInstanceTypeHandle.
	/// </summary>
	public class TClass {
		protected RuntimeTypeHandle FInstanceTypeHandle;
		protected TClass FClassParent;
		/// <summary>
		/// The virtual constructor Create(AOwner).
		/// </summary>
		public virtual Object __n44d8890f883820620ec58307(Component AOwner) {
			return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle), AOwner);
		}
	}

	public static class TObjectHelper {
		/// <summary>
		/// Destroys the object if it holds anything to release; a component runs its Destroy.
		/// </summary>
		public static void Free(this Object Self) {
			IDisposable disposable = Self as IDisposable;
			if (disposable != null) {
				disposable.Dispose();
			}
		}
	}
}
