/// <summary>
/// Maps the "ES" keyword to the text-emphasis-position property. A static lookup table pairs four
/// string codes with catalog constants, the default value is a two-item list, and a chain of tokens
/// becomes a list with one entry per token.
/// </summary>
internal sealed class EmphasisMapping : NamedValueReader2
{
    private static Registry2<CodedValue> _lookupTable;
    
    static EmphasisMapping ( )
    {
        // Built once in the static constructor and shared by every instance through
        // GetLookupTable.
        _lookupTable = new Registry2<CodedValue> ( );

        _lookupTable.droj ( "0", StyleCatalog.Primitives2.fkcv );
        _lookupTable.droj ( "2", StyleCatalog.Primitives2.fkcw );
        _lookupTable.droj ( "1", StyleCatalog.Primitives2.fjtb );
        _lookupTable.droj ( "4", StyleCatalog.Primitives2.fjsx );
    }

    public override string Keyword ( ) => "ES";

    public override CssProperty GetValueType ( ) => CssProperty.TextEmphasisPosition;

    public override bool IsConstant ( ) => true;

    public override CodedValue CreateDefault ( )
    {
        var p = new NodeList (new CodedValue[] {
            StyleCatalog.Primitives2.fkcv,
            StyleCatalog.Primitives2.fjtb
        } );

        return p;
    }

    public override Registry2<CodedValue> GetLookupTable ( ) => EmphasisMapping._lookupTable;

    public override CodedValue CreateExpression(IValueAccessor tkns, StyleResolver rng)
    {
        var vl = new NodeList();

        // Follows GetNext until it returns null and passes each token in turn to the base builder;
        // a null first token gives an empty list.
        for (var tkn = tkns; tkn != null; tkn = tkn.GetNext())
            vl.Add(base.CreateExpression(tkn, rng));

        return vl;
    }
}
