/*
 * Parses a property value from a chain of tokens. A single kind-35 token is looked up in a
 * one-entry table, a run of kind-36 tokens becomes a list that must hold an even number of
 * entries, and a kind-12 token yields the empty value; a chain that starts with any other kind
 * throws.
 */
using System;

internal sealed class QuotedValueRule : ObjectReader2
{
    private static readonly Registry2<CodedValue> lookupTable;

    static QuotedValueRule()
    {
        // The table holds a single entry that maps one resource keyword to the default value.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.DefaultValue);
    }

	[System.Runtime.CompilerServices.SpecialName]
	override public global::System.String Keyword() { return ResourceStrings2.GetString(-923513319); }
	[System.Runtime.CompilerServices.SpecialName]
	override public global::CssProperty GetValueType() { return CssProperty.Quotes; }
	[System.Runtime.CompilerServices.SpecialName]
	override public global::System.Boolean IsConstant() { return true; }
	override public global::CodedValue CreateDefault() { return StyleCatalog.Primitives2.DefaultValue; }
	override public global::Registry2<global::CodedValue> GetLookupTable() { return lookupTable; }
	override public global::CodedValue CreateExpression(global::IValueAccessor accessor, global::StyleResolver parent)
    {
        switch (accessor.GetShortValue())
        {
            case 35:
                global::CodedValue found = GetLookupTable().Find(accessor.GetDescription());
                if (found == null)
                    throw FromString(accessor.GetDescription());
                return found;

            case 36:
                global::NodeList list = new global::NodeList();

                // Every following token must also be kind 36; otherwise FromShort is thrown with
                // that token's kind.
                while (accessor != null)
                {
                    list.Add(TextIdentifier.FromText(accessor.GetDescription()));
                    accessor = accessor.GetNext();
                    if (accessor != null && accessor.GetShortValue() != 36)
                    throw FromShort(accessor.GetShortValue());
                }

                // Entries must pair up: three tokens give an odd count and throw, naming the third
                // entry.
                if (list.GetCount() % 2 == 1)
                    throw FromIdentifier(list[list.GetCount() - 1].BuildName());

                return list;

            case 12:
                return StyleCatalog.Primitives2.EmptyValue;
        }

        throw FromShort(accessor.GetShortValue());
    }
}
