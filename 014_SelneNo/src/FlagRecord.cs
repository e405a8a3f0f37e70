/*
 * A record holding one boolean flag in the base's dqdc field. The flag defaults to false, and the
 * record reports a fixed record id.
 */
using System;

[Configuration(FormatKind.List)]
[Label]
internal sealed class FlagRecord : FlagRecordBase {
	public FlagRecord(Boolean a)
		: base(a) { }

	[DefaultConstructor]
	public FlagRecord()
		: this(false) {
	}

	public FlagRecord(Byte[] a)
		: base(a) {
	}

	public Boolean GetFlag() {
		return base.dqdc;
	}

	public void SetFlag(Boolean a) {
		base.dqdc = a;
	}

	public override Int32 RecordId() {
		return 1802398575;
	}
}
