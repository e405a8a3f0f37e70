/*
 * Parses a voice-family value into a NodeList of coded values by walking the collected child items
 * in order. A child of kind 12 ends the walk with only the Inherit value. Kind 0 is skipped. Kinds
 * 35 and 36 are looked up in a static table of three generic voices and otherwise kept as text
 * identifiers. Any other kind throws.
 */
using System.Collections.Generic;

sealed class VoiceFamilyConverter
    : NamedValueReader2
{
    /// <summary>
    /// Built once in the static constructor and shared by all instances, this maps three
    /// resource-string names to the generic voice values.
    /// </summary>
    private static readonly Registry2<CodedValue> lookupTable;

    static VoiceFamilyConverter()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923517790), StyleCatalog.Primitives2.GenericVoice1);
        lookupTable.Add(ResourceStrings2.GetString(-923517729), StyleCatalog.Primitives2.GenericVoice2);
        lookupTable.Add(ResourceStrings2.GetString(-923517749), StyleCatalog.Primitives2.GenericVoice3);
    }

    public override string Keyword() => ResourceStrings2.GetString(-923516713);

    public override CssProperty GetValueType()
    {
        return CssProperty.VoiceFamily;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        List<CodedValue> values = new List<CodedValue>();
        System.Collections.Generic.IList<IValueAccessor> children = ChildCollector.Collect(value);
        using (System.Collections.Generic.IEnumerator<IValueAccessor> enumerator = children.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                IValueAccessor current = enumerator.Current;
                IValueAccessor child = current;
                var kind = child.GetShortValue();
                switch (kind)
                {
                    // Returns at once with Inherit as the only value, dropping the values gathered
                    // so far and ignoring any later children.
                    case 12:
                        if (values.Count > 0)
                        {
                            values.Clear();
                        }
                        values.Add(StyleCatalog.Primitives2.Inherit);
                        return new NodeList(values);
                    case 0:
                        continue;
                    case 35:
                    case 36:
                        // A description not found in the table falls back to a text identifier
                        // made from the same description, so an unknown family is kept rather than
                        // rejected.
                        CodedValue item = GetLookupTable().Find(child.GetDescription());
                        if (item == null)
                        {
                            item = TextIdentifier.FromText(child.GetDescription());
                        }
                        values.Add(item);
                        break;
                    default:
                        // FromShort supplies the exception for the unexpected kind, and throwing
                        // it here ends the parse.
                        throw FromShort(child.GetShortValue());
                }
            }
        }
        // Without a kind-12 child, the list holds the values in input order, and an input with
        // only kind-0 children gives an empty list.
        return new NodeList(values);
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    public override CodedValue CreateDefault()
    {
        return new NodeList();
    }
}
