/*
 * Maps the keywords left, right, center, justified, low, mid and up to StyleCatalog coded values
 * for TextAlignLast. It reports keyword "text", a constant value, and the value for left as
 * default.
 */
using ZenviNor;

internal sealed class TextAlignmentProvider : NamedValueReader2
{
    static Registry2<CodedValue> lookupTable;
    /// <summary>
    /// The static constructor fills the shared table once, before any instance or static member is
    /// used.
    /// </summary>
    static TextAlignmentProvider()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj("left", StyleCatalog.Primitives2.fjss);
        lookupTable.droj("right", StyleCatalog.Primitives2.fkdj);
        lookupTable.droj("center", StyleCatalog.Primitives2.fkdk);
        lookupTable.droj("justified", StyleCatalog.Primitives2.fjsx);
        lookupTable.droj("low", StyleCatalog.Primitives2.fjtb);
        lookupTable.droj("mid", StyleCatalog.Primitives2.fjsz);
        lookupTable.droj("up", StyleCatalog.Primitives2.fjzm);
    }
    public override string Keyword()
    {
        return "text";
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.TextAlignLast;
    }
    public override bool IsConstant()
    {
        return true;
    }
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
