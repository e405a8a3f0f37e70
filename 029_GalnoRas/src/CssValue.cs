internal abstract partial class CssValue : ITextNode, ITextSerializer, System.IEquatable<ITextNode> {
	/// <summary>
	/// Zero means the value is the plain payload in lengthOrKeyword; 1, 2 and 3 select one of the
	/// fixed keyword texts in GetValueText, and any other value makes GetValueText throw.
	/// </summary>
	private readonly byte keywordKind;

	/// <summary>
	/// Read only when keywordKind is 0. The keyword constructors leave it at
	/// LengthOrKeyword.Initial, so equality and hashing still see a fixed payload.
	/// </summary>
	private readonly LengthOrKeyword lengthOrKeyword;

	#region Constructors

	protected CssValue() {
		keywordKind = 0;
		lengthOrKeyword = LengthOrKeyword.Initial;
	}

	protected CssValue(byte kind) {
		keywordKind = kind;
		lengthOrKeyword = LengthOrKeyword.Initial;
	}

	protected CssValue(LengthOrKeyword value) {
		keywordKind = 0;
		lengthOrKeyword = value;
	}
	#endregion

	public bool HasContent() {
		return false;
	}

	public ValueKind2 GetValueKind() {
		return ValueKind2.Compound;
	}

	/// <summary>
	/// A keyword kind above 0 is never the default; only a plain payload that is itself a keyword
	/// counts.
	/// </summary>
	public bool IsDefaultValue() {
		if (keywordKind == 0) {
			return lengthOrKeyword.IsKeyword();
		}
		return false;
	}

	public bool IsCssWideKeyword() {
		return keywordKind > 0;
	}

	public bool IsPlain() {
		return keywordKind == 0;
	}

	public LengthOrKeyword RequireData() {
		if (!this.IsPlain()) {
			throw new System.InvalidOperationException(StringTable.Lookup(678578384));
		}
		return lengthOrKeyword;
	}

	/// <summary>
	/// True only for a plain payload holding a length, which ToRuntimeValue checks before calling
	/// GetLength.
	/// </summary>
	public bool IsExpandable() {
		if (keywordKind == 0) {
			return lengthOrKeyword.IsLength();
		}
		return false;
	}

	public CssLength2 ToRuntimeValue() {
		if (IsExpandable()) {
			return lengthOrKeyword.GetLength();
		}
		throw new System.InvalidOperationException(StringTable.Lookup(678578207));
	}

	public string GetValueText() {
		switch (keywordKind) {
		case 0:
			return lengthOrKeyword.ToCss();
		case 1:
			return StringTable.Lookup(678468093);
		case 2:
			return StringTable.Lookup(678468047);
		case 3:
			return StringTable.Lookup(678467897);
		default:
			throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), keywordKind));
		}
	}

	public string Serialize(LayoutState state) {
		return MarkupWriter.RenderTag(GetKeyword(), GetValueText(), state);
	}

	public void Serialize(LayoutState state, System.IO.TextWriter writer) {
		MarkupWriter.WriteTag(GetKeyword(), GetValueText(), state, writer);
	}

	public bool Equals(ITextNode other) {
		return AreEqual(this, other);
	}

	public override bool Equals(object obj) {
		return AreEqual(this, obj);
	}

	protected static bool AreEqual(CssValue left, object right) {
		if (!(right is CssValue)) {
			return false;
		}
		return AreEqualValues(left, (CssValue)right);
	}

	/// <summary>
	/// Reference-equal values, including two nulls, are equal. Otherwise the exact runtime types,
	/// keyword kind and payload must all match, so different subclasses with the same data are
	/// unequal.
	/// </summary>
	protected static bool AreEqualValues(CssValue left, CssValue right) {
		if ((object)left == (object)right) {
			return true;
		}
		if (left == null || right == null) {
			return false;
		}
		if (left.GetType() != right.GetType()) {
			return false;
		}
		if (left.keywordKind == right.keywordKind) {
			return left.lengthOrKeyword.Equals(right.lengthOrKeyword);
		}
		return false;
	}

	public override int GetHashCode() {
		// Uses the same two fields as AreEqualValues, so equal values hash alike; leaving out the
		// runtime type only allows collisions.
		return keywordKind.GetHashCode() * 397 ^ lengthOrKeyword.GetHashCode();
	}
}
