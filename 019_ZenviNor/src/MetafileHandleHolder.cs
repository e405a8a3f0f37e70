/// <summary>
/// Holds a Mapper2 handle on a metafile record whose type is set to EmfSetIcmMode at construction.
/// Two holders are equal only when their runtime types match, BaseEquals accepts them and their
/// handles are equal by ==. The hash mixes the base hash, multiplied by 397, with the handle's uint
/// value, so equal holders hash alike.
/// </summary>
internal sealed class MetafileHandleHolder : ValueBase3 {
	private Mapper2 handle;

	internal MetafileHandleHolder() {
		SetRecordType(EmfRecordType.EmfSetIcmMode);
	}

	internal Mapper2 GetHandle() {
		return handle;
	}

	internal void SetHandle(Mapper2 value) {
		handle = value;
	}

	public override string ToString() {
		return string.Format(ResourceStrings2.GetString(-923737064), base.ToString(), handle);
	}

	protected bool HandleEquals(MetafileHandleHolder other) {
		if (!BaseEquals(other)) {
			return false;
		}
		return handle == other.handle;
	}

	public override bool Equals(object obj) {
		if (obj == null) {
			return false;
		}
		if (ReferenceEquals(this, obj)) {
			return true;
		}
		if (obj.GetType() != GetType()) {
			return false;
		}
		return HandleEquals((MetafileHandleHolder)obj);
	}

	public override int GetHashCode() {
		return base.GetHashCode() * 397 ^ (int)(uint)handle;
	}
}
