/*
 * Reader for the MoveTo property. It refuses empty values and defaults to the bvji catalog entry.
 * A static registry maps two decoded keywords to the bvji and bvmd entries.
 */
using System;

internal sealed class MoveToOperation : NamedValueReader {
    public override string GetName() {
        return StringDecoder.DecodeString(312676262);
    }
    public override CssProperty GetKind() {
        return CssProperty.MoveTo;
    }
    public override bool IsEmptyAllowed() {
        return false;
    }
    public override ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.bvji;
    }
    static MoveToOperation() {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
        lookup.ceqf(StringDecoder.DecodeString(312703143), ValueCatalog.StandardProperties.bvmd);
    }
    private static Registry<ValueBase> lookup;
    public override Registry<ValueBase> GetLookup() {
        return lookup;
    }
    public override ValueBase CreateExpression(Context2 hPGLCommand, ParseContext stateParams) {
        // Only tokens whose kind code is 35 are accepted; any other code goes to CreateFontByCode,
        // and the exception it returns is thrown.
        if (hPGLCommand.__n80708e398471d57e748d29e4() != 35) {
            throw CreateFontByCode(hPGLCommand.__n80708e398471d57e748d29e4());
        }
        ValueBase defaultValue = this.GetLookup().ceqg(hPGLCommand.__n2393e26fae07065b2624cb26().ToLowerInvariant());
        if (defaultValue == null) {
            // Unmatched text keeps its original casing here, since only the lookup key was
            // lowercased.
            defaultValue = TextToken.CreateAlternate(hPGLCommand.__n2393e26fae07065b2624cb26());
        }
        return defaultValue;
    }
}
