/// <summary>
/// Pairs an item key with a document handle and encodes them as an ASN.1 structure. A pair is built
/// either from the two parts, neither of which may be null, or from a value list that must hold
/// exactly two entries. GetDataHandle re-encodes the pair as a list whose second element is wrapped
/// in an ExplicitTag.
/// </summary>
internal sealed class TypedPair2 : DocumentHandleBase {
	private readonly ItemKey2 first;
	private readonly DocumentHandleBase second;

	private TypedPair2(ValueList2 list) {
		int count=list.Count;
		// A list of any other length, such as three entries, throws an ArgumentException with the
		// count appended to the message.
		if (count != 2) { throw new System.ArgumentException(StringTable.cgza(1246002690)+count.ToString(), StringTable.cgza(1246087219)); }
		this.first = ItemKey2.FromObject((object)list[0]);
		this.second = ValueSource2.bqrl((object)list[1], 128, 0).bqrs();
	}
	public TypedPair2(ItemKey2 first, DocumentHandleBase second) {
		this.first = first ?? throw new System.ArgumentNullException(StringTable.cgza(1246087208));
		this.second = second ?? throw new System.ArgumentNullException(StringTable.cgza(1246087205));
	}
	public static TypedPair2 FromObject(object value) {
		if (value == null) { return null; }
		TypedPair2 pair=value as TypedPair2;
		// An existing pair is returned as is rather than converted again through a value list.
		if (pair != null) { return pair; }
		return new TypedPair2(ValueList2.brye(value));
	}
	public static TypedPair2 Create(ValueSource2 source, bool isExplicit) { return new TypedPair2(ValueList2.brye(source, isExplicit)); }
	public static TypedPair2 FromAlternate(ValueSource2 source, bool isExplicit) { return new TypedPair2(ValueList2.bryf(source, isExplicit)); }
	public ItemKey2 GetFirst() { return this.first; }
	public DocumentHandleBase GetSecond() { return this.second; }
	/// <summary>
	/// The first part goes in unchanged, and the second is wrapped in an ExplicitTag with tag
	/// number 0.
	/// </summary>
	public override Asn1Object GetDataHandle() { return new ItemList2((DocumentHandleBase)this.first, (DocumentHandleBase)new ExplicitTag(true, 0, this.second)); }
}
