/// <summary>
/// Mutable holder for a flags byte, a text, two StateRecords and two StateRecord arrays, each with
/// a plain getter and setter. Both arrays start empty rather than null. GetValue returns 0 whatever
/// the stored state.
/// </summary>
internal sealed class StyleSetData : ByteValueProvider
{
    private byte flags;
    private StateRecord primary;
    private string text;
    private StateRecord secondary;
    private StateRecord[] items = [];
    private StateRecord[] secondaryItems = [];

    public StyleSetData()
    {
    }

    public byte GetFlags() => this.flags;

    public void SetFlags(byte a) => this.flags = a;

    /// <summary>
    /// Bit 0 drives IsFlagOneSet and bit 1 drives IsFlagTwoSet: flags 3 sets both, and flags 2 sets
    /// only the second.
    /// </summary>
    public bool IsFlagOneSet() => (this.GetFlags() & 1) != 0;

    public bool IsFlagTwoSet() => (this.GetFlags() & 2) != 0;

    public StateRecord GetPrimary() => this.primary;

    public void SetPrimary(StateRecord a) => this.primary = a;

    public string GetText() => this.text;

    public void SetText(string a) => this.text = a;

    public StateRecord[] GetItems() => this.items;

    /// <summary>
    /// The setters store whatever array they are given, including null, which replaces the empty
    /// default.
    /// </summary>
    public void SetItems(StateRecord[] a) => this.items = a;

    public StateRecord[] GetSecondaryItems() => this.secondaryItems;

    public void SetSecondaryItems(StateRecord[] a) => this.secondaryItems = a;

    public StateRecord GetSecondary() => this.secondary;

    public void SetSecondary(StateRecord a) => this.secondary = a;

    public override byte GetValue() => 0;
}
