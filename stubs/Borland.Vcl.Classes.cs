// Stand-in for the VCL runtime (Borland.Vcl.Classes): only the members this program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Borland.Vcl.Classes {
	public class Unit {
	}

	[Flags]
	public enum TComponentState {
		csLoading = 1,
		csDesigning = 2
	}

	public enum TOperation {
		opRemove
	}

	public enum TShiftState {
	}

	public static class TComponentHelper {
		public static TComponentState get_ComponentState(Component Self) {
			Borland.Vcl.Controls.TControl control = Self as Borland.Vcl.Controls.TControl;
			return control == null ? 0 : control.FComponentState;
		}
	}

	public class TList : List<object> {
		public object get_Items(int Index) {
			return this[Index];
		}
	}

	/// <summary>
	/// Read and Write move Count bytes to or from the variable, as VCL streams do.
	/// </summary>
	public class TStream : MemoryStream {
		public long Size {
			get {
				return Length;
			}
			set {
				SetLength(value);
			}
		}

		public int Read(ref int Buffer, int Count) {
			byte[] bytes = BitConverter.GetBytes(Buffer);
			int read = Read(bytes, 0, Count);
			Buffer = BitConverter.ToInt32(bytes, 0);
			return read;
		}

		public int Read(ref uint Buffer, int Count) {
			int value = (int) Buffer;
			int read = Read(ref value, Count);
			Buffer = (uint) value;
			return read;
		}

		public int Read(ref byte[] Buffer, int Count) {
			return Read(Buffer, 0, Count);
		}

		public void Write(int Value, int Count) {
			Write(BitConverter.GetBytes(Value), 0, Count);
		}

		public void Write(byte[] Buffer, int Count) {
			Write(Buffer, 0, Count);
		}
	}

	public class TMemoryStream : TStream {
		/// <summary>
		/// Replaces the content with all of Stream, read from its start.
		/// </summary>
		public void LoadFromStream(TStream Stream) {
			Stream.Position = 0L;
			SetLength(0L);
			Stream.CopyTo(this);
		}
	}

	public delegate void TStreamProc(TStream Stream);

	/// <summary>
	/// Hands one binary property of a design, Name with its Data, to the handler that
	/// DefineProperties names for it.
	/// </summary>
	public class TFiler {
		readonly string FName;
		readonly byte[] FData;

		public TFiler(string Name, byte[] Data) {
			FName = Name;
			FData = Data;
		}

		public void DefineBinaryProperty(string Name, TStreamProc ReadData, TStreamProc WriteData, bool HasData) {
			if (Name == FName) {
				TMemoryStream stream = new TMemoryStream();
				stream.Write(FData, FData.Length);
				stream.Position = 0L;
				ReadData(stream);
			}
		}
	}
}
