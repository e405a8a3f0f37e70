/// <summary>
/// Pairs an ItemKey2 with a second DocumentHandleBase value. The public constructors reject null
/// parts. FromEncoded and FromPrivateEncoded build the pair from a ValueList2 through the private
/// constructor, and so does FromObject for any non-null source that is not already a pair.
/// GetDataHandle encodes the pair as an ItemList2: the key, then the value wrapped in explicit tag
/// 0.
/// </summary>
internal sealed class KeyAgreementPair : DocumentHandleBase {
	private readonly ItemKey2 first;

	private readonly DocumentHandleBase second;

	/// <summary>
	/// Any list whose Count is not exactly two throws before either field is set, with the actual
	/// count appended to the message.
	/// </summary>
	private KeyAgreementPair(ValueList2 items) {
		int count = items.Count;
		if (count != 2) {
			throw new System.ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1245982701));
		}
		first = ItemKey2.FromObject((object)items[0]);
		second = ValueSource2.bqrl((object)items[1], 128, 0).bqrs();
	}

	public KeyAgreementPair(ItemKey2 key, Asn1Object value) {
		first = key ?? throw new System.ArgumentNullException(StringTable.cgza(1245982682));
		second = value ?? throw new System.ArgumentNullException(StringTable.cgza(1245982679));
	}

	public KeyAgreementPair(ItemKey2 key, DocumentHandleBase value) {
		first = key ?? throw new System.ArgumentNullException(StringTable.cgza(1245982668));
		second = value ?? throw new System.ArgumentNullException(StringTable.cgza(1245982649));
	}

	/// <summary>
	/// Null gives null rather than an exception, and an existing pair is returned as is. Anything
	/// else becomes a ValueList2, which must then hold two items.
	/// </summary>
	public static KeyAgreementPair FromObject(object source) {
		if (source == null) {
			return null;
		}
		if (source is KeyAgreementPair result) {
			return result;
		}
		return new KeyAgreementPair(ValueList2.brye(source));
	}

	public static KeyAgreementPair FromEncoded(ValueSource2 source, bool isExplicit) {
		return new KeyAgreementPair(ValueList2.brye(source, isExplicit));
	}

	public static KeyAgreementPair FromPrivateEncoded(ValueSource2 source, bool isExplicit) {
		return new KeyAgreementPair(ValueList2.bryf(source, isExplicit));
	}

	public ItemKey2 GetFirst() {
		return first;
	}

	public Asn1Object GetSecondAsHex() {
		return second.GetDataHandle();
	}

	public DocumentHandleBase GetSecond() {
		return second;
	}

	public override Asn1Object GetDataHandle() {
		return new ItemList2((DocumentHandleBase)first, (DocumentHandleBase)new ExplicitTag(0, second));
	}
}
