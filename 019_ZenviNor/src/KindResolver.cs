/*
 * A NamedValueReader2 that turns a '#'-prefixed value into a CodedValue. It looks the value up in
 * a shared table of two resource-string keys and falls back to a text identifier when the lookup
 * fails. The static constructor fills the table once, before first use. CreateExpression checks
 * the prefix, looks up the description lowercased and returns either the match or
 * TextIdentifier.FromTextWithCode of the description as given.
 */
using System;

internal sealed class KindResolver : NamedValueReader2 {
    static KindResolver() {
        KindResolver.lookupTable = new Registry2<CodedValue>();
        KindResolver.lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
        KindResolver.lookupTable.Add(ResourceStrings2.GetString(-923516859), StyleCatalog.Primitives2.fjvp);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() => ResourceStrings2.GetString(-923511324);

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() => CssProperty.MoveTo;

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() => false;

    /// <summary>
    /// The default is the same value stored under the table's first key.
    /// </summary>
    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.fjsu;

    public override Registry2<CodedValue> GetLookupTable() => KindResolver.lookupTable;

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver) {
        // Any short value other than '#' throws the exception built by FromShort.
        if (accessor.GetShortValue() != '#') {
            throw FromShort(accessor.GetShortValue());
        }
        var found = GetLookupTable().Find(accessor.GetDescription().ToLowerInvariant());
        // The fallback keeps the description's original case, not the lowercased lookup key.
        return found != null ? found : TextIdentifier.FromTextWithCode(accessor.GetDescription());
    }

    /// <summary>
    /// Shared by all instances and filled only by the static constructor.
    /// </summary>
    static Registry2<CodedValue> lookupTable;
}
