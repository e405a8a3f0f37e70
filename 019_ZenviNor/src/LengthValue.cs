/// <summary>
/// Numeric length with a unit index. Its name is the invariant-culture number followed by a unit
/// suffix picked from a table with the 1-based index. Size 2.5 with index 1 gives "2.5", since
/// entry 0 is empty. The name cannot be set. Two values are equal when both are LengthValue with
/// the same code and size.
/// </summary>
internal sealed class LengthValue : UnsupportedRecordBase
{
    private float footerSize;
    private short historyRecordIndex;

    public LengthValue(float footerSize, short historyRecordIndex) : base(historyRecordIndex)
    {
        this.footerSize = footerSize;
        this.historyRecordIndex = historyRecordIndex;
    }

    // ----- protected members -----
    protected static readonly string[] UnitSuffixes = { string.Empty, ResourceStrings2.GetString(-923332447), ResourceStrings2.GetString(-923524059), ResourceStrings2.GetString(-923300936), ResourceStrings2.GetString(-923524052), ResourceStrings2.GetString(-923276871), ResourceStrings2.GetString(-923276928), ResourceStrings2.GetString(-923276934), ResourceStrings2.GetString(-923457174), ResourceStrings2.GetString(-923457138), ResourceStrings2.GetString(-923524045), ResourceStrings2.GetString(-923524039), ResourceStrings2.GetString(-923524081), ResourceStrings2.GetString(-923524076), ResourceStrings2.GetString(-923338919), ResourceStrings2.GetString(-923524069), ResourceStrings2.GetString(-923523614), string.Empty, ResourceStrings2.GetString(-923505592), ResourceStrings2.GetString(-923505570) };

    // ----- factory -----
    public static LengthValue Create(float footobjectType, short historyRecordIndex)
    {
        return new LengthValue(footobjectType, historyRecordIndex);
    }

    public override float GetNumericValue(short objectType)
    {
        // The objectType argument is ignored; the stored size is always returned.
        return this.footerSize;
    }

    public override string BuildName()
    {
        // The index is 1-based into a 20-entry table, so only values 1 to 20 are valid; 0 or 21
        // throws IndexOutOfRangeException.
        return footerSize.ToString(StyleResolver.InvariantCulture) + UnitSuffixes[historyRecordIndex - 1];
    }

    public override void SetName(string value)
    {
        // Always throws: the name is derived and cannot be assigned.
        throw (new CodedException(15));
    }

    protected override bool EqualsCore(CodedValue obj)
    {
        LengthValue B;

        if (!((B = obj as LengthValue) != null))
        {
            return false;
        }
        if ((object)this == B)
        {
            return true;
        }
        else
        {
            return GetCode().Equals(B.GetCode()) && footerSize.Equals(B.footerSize);
        }
    }
}
