/*
 * Pattern rule that gathers the values of its single child wrapper into a ContextHolder4, skipping
 * on a match and limiting itself through byte-encoded allowed and not-allowed data types.
 */
using System.Text;

internal sealed class MarkerCollector : ChainedRuleBase
{
    private ContextHolder4 items;

    public MarkerCollector(DecodeContext reader, ChainedRuleBase parent, bool isLittleEndian)
        : base(reader, parent)
    {
        this.SetSkipsOnMatch(true);

        byte[][] val = new byte[][]{
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481740)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481757)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481766))};
        this.NotAllowedDataTypes = val;

        byte[][] val1 = new byte[][]{
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312697376))};
        this.AllowedDataTypes = val1;

        // The one child reads with the byte order the caller passes in.
        this.SetChildren(new PatternNode[] { new ChildNodeWrapper2(reader, this, isLittleEndian, false) });
    }

    public ContextHolder4 GetItems()
    {
        return this.items;
    }

    public void SetItems(ContextHolder4 values)
    {
        this.items = values;
    }

    public override void ResetState()
    {
        // A fresh holder is created before the base reset; until ResetState or SetItems runs,
        // items is null.
        this.items = new ContextHolder4();
        base.ResetState();
    }

    protected override void Advance(int count)
    {
        base.Advance(count);
    }

    public override void Accept(object value)
    {
        // Values of any other type go only to the base Accept.
        ChildNodeWrapper2 wrapper = value as ChildNodeWrapper2;
        if (wrapper != null)
        {
            this.items.GetContext().Add(wrapper.GetValue());
        }
        base.Accept(value);
    }
}
