/*
 * A binary record with flags 1069 that writes a big-endian Int16 count followed by that many
 * big-endian Int32 values. GetDataLength matches this layout: 2 + 4 × Count, so a Count of 3 gives
 * 14 bytes.
 */
using System;
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class PolyPolygonRecord : BinaryRecord {
	private Int16 count;
	private Int32[] values;

	[DefaultConstructor]
	public PolyPolygonRecord() {
		SetFlags(1069);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Int32 GetDataLength() {
		return 2 + Count * 4;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Int32 GetFixedLength() {
		return 7;
	}

	[Serialized]
	public Int16 Count {
		get {
			return this.count;
		}
		set {
			this.count = value;
		}
	}

	[Serialized]
	public Int32[] Values {
		get {
			return this.values;
		}
		set {
			this.values = value;
		}
	}
	protected override void WriteData(StreamContainer stream) {
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(Count));
		// Values must hold at least Count items. The loop is driven by Count, not by the array
		// length.
		for (Int32 i = 0; i < Count; i++) {
			stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Values[i]));
		}
	}
}
