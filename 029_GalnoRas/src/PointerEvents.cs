/// <summary>
/// Holds one byte from 0 to 12. The private constructor is used only by the thirteen static Option
/// fields, and default(PointerEvents) equals Option0, which IsDefaultValue reports as the default.
/// IsCssWideKeyword is true for 10 to 12, and IsVisibilityOption for 2 to 9. GetValueText maps each
/// byte to its own string-table entry, which both Serialize overloads pass with the keyword entry
/// to MarkupWriter. TryFromKeyword matches case-insensitively against the entries for 0 to 9 only
/// and returns null otherwise, including for the texts of 10 to 12. Equality, operators and hashing
/// compare the byte alone.
/// </summary>
internal struct PointerEvents : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<PointerEvents> {
	public const string Name = "pointer-events";

	private readonly byte option;

	#region Constructors

	private PointerEvents(byte value) {
		option = value;
	}

	public static readonly PointerEvents Option0 = new PointerEvents(0);

	public static readonly PointerEvents Option1 = new PointerEvents(1);

	public static readonly PointerEvents Option2 = new PointerEvents(2);

	public static readonly PointerEvents Option3 = new PointerEvents(3);

	public static readonly PointerEvents Option4 = new PointerEvents(4);

	public static readonly PointerEvents Option5 = new PointerEvents(5);

	public static readonly PointerEvents Option6 = new PointerEvents(6);

	public static readonly PointerEvents Option7 = new PointerEvents(7);

	public static readonly PointerEvents Option8 = new PointerEvents(8);

	public static readonly PointerEvents Option9 = new PointerEvents(9);

	public static readonly PointerEvents Option10 = new PointerEvents(10);

	public static readonly PointerEvents Option11 = new PointerEvents(11);

	public static readonly PointerEvents Option12 = new PointerEvents(12);
	#endregion

	public string GetKeyword() {
		return StringTable.Lookup(678575345);
	}

	public bool HasContent() {
		return true;
	}

	public ValueKind2 GetValueKind() {
		return ValueKind2.Keyword;
	}

	public bool IsDefaultValue() {
		return option == 0;
	}

	public bool IsCssWideKeyword() {
		return option >= 10 && !(option > 12);
	}

	public bool IsVisibilityOption() {
		return option >= 2 && !(option > 9);
	}

	public string GetValueText() {
		switch (option) {
		case 0:
			return StringTable.Lookup(678474246);
		case 1:
			return StringTable.Lookup(678501645);
		case 2:
			return StringTable.Lookup(678581135);
		case 3:
			return StringTable.Lookup(678581138);
		case 4:
			return StringTable.Lookup(678581216);
		case 5:
			return StringTable.Lookup(678577292);
		case 6:
			return StringTable.Lookup(678581236);
		case 7:
			return StringTable.Lookup(678581190);
		case 8:
			return StringTable.Lookup(678581203);
		case 9:
			return StringTable.Lookup(678581038);
		case 10:
			return StringTable.Lookup(678468093);
		case 11:
			return StringTable.Lookup(678468047);
		case 12:
			return StringTable.Lookup(678467897);
		default:
			throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), option));
		}
	}

	public string Serialize(LayoutState state) {
		return MarkupWriter.RenderTag(StringTable.Lookup(678575345), GetValueText(), state);
	}

	public void Serialize(LayoutState state, System.IO.TextWriter writer) {
		MarkupWriter.WriteTag(StringTable.Lookup(678575345), GetValueText(), state, writer);
	}

	public bool Equals(PointerEvents other) {
		return option == other.option;
	}

	bool System.IEquatable<ITextNode>.Equals(ITextNode other) {
		return Equals((object)other);
	}

	public override bool Equals(object obj) {
		if (Validation.IsNull(obj)) {
			return false;
		}
		return obj is PointerEvents && Equals((PointerEvents)obj);
	}

	public override int GetHashCode() {
		return option.GetHashCode();
	}

	public static bool operator ==(PointerEvents left, PointerEvents right) {
		return left.Equals(right);
	}

	public static bool operator !=(PointerEvents left, PointerEvents right) {
		return !left.Equals(right);
	}

	public static System.Nullable<PointerEvents> TryFromKeyword(string keyword) {
		if (StringTable.Lookup(678474246).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option0);
		}
		if (StringTable.Lookup(678501645).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option1);
		}
		if (StringTable.Lookup(678581135).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option2);
		}
		if (StringTable.Lookup(678581138).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option3);
		}
		if (StringTable.Lookup(678581216).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option4);
		}
		if (StringTable.Lookup(678577292).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option5);
		}
		if (StringTable.Lookup(678581236).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option6);
		}
		if (StringTable.Lookup(678581190).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option7);
		}
		if (StringTable.Lookup(678581203).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option8);
		}
		if (StringTable.Lookup(678581038).Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
			return new System.Nullable<PointerEvents>(Option9);
		}
		return default(System.Nullable<PointerEvents>);
	}
}
