/*
 * Client-textbox record whose whole state is one 32-bit integer. The integer is read from and
 * written to the record stream and exposed through a getter and setter.
 */
using System.IO;

internal sealed class EscherClientTextbox : RecordBase2 {
	int storedValue;

	internal EscherClientTextbox()
		: base(ClientDataKind.ClientTextbox, 0) {
	}

	protected override void ReadState(BinaryReader reader) {
		storedValue = reader.ReadInt32();
	}

	protected override void WriteState(RecordWriter6 writer) {
		writer.WriteInt32(storedValue);
	}

	internal int GetValue() {
		return storedValue;
	}

	internal void SetValue(int value) {
		storedValue = value;
	}
}
