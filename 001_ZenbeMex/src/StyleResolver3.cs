/// <summary>
/// A selector for one property name. When the value is cjew, it replaces it with the value stored
/// in the context under that name. If nothing is stored there, or the stored value is cjev, it uses
/// a FontSizeCalculator result instead; otherwise the value passes through unchanged.
/// </summary>
internal sealed class StyleResolver3 : FilteredSelector
{
    internal StyleResolver3() : base(StringTable2.Lookup(-2076430212), true, ValueKind3.cjev, ArrayHelper3.CombineRuleArray(new ValueKind3[] { ValueKind3.cjeo, ValueKind3.cjep, ValueKind3.cjeq, ValueKind3.cjer }))
    {
    }

    protected override EvalResult ResolveStyle(EvalResult value, RenderContext context)
    {
        EvalResult result = value;
        if (value.abbg(ValueKind3.cjew))
        {
            PropertyItem2 item = context.aivj()[StringTable2.Lookup(-2076430212)];
            if (item == null || item.dosx().abbg(ValueKind3.cjev))
            {
                // bkhp is applied twice: first to the context's property collection, then to that
                // result.
                result = FontSizeCalculator.bkhp(FontSizeCalculator.bkhp(context.aivj()));
            }
            else
            {
                result = item.dosx();
            }
        }
        return result;
    }
}
