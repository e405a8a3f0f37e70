/// <summary>
/// Writes a property set, an entry array and a reference array through the VCk writer that each
/// method takes from context.a3(). Each writing method returns at once, with no writer calls, when
/// its input is null, or empty for the arrays. WriteProperties wraps a fixed sequence of nine
/// WriteProperty calls between jpiFv and jpiFc on one element name. WriteProperty looks up a single
/// value, skips it when null, and formats it by property kind. The methods share no state beyond
/// the writer taken from the context.
/// </summary>
internal static class MetadataXmlWriter
{
    internal static void WriteProperties(string elementName, VUr properties, tUR context)
    {
        if (properties == null)
        {
            return;
        }
        VCk writer = context.a3();
        // The prefix is the text before the first colon, so "a:b" gives "a", and a name with no
        // colon yields the whole name; each property's format string has this prefix substituted
        // into it.
        string prefix = elementName.Split(new char[] { ':' })[0];
        writer.jpiFv(elementName);
        // The order of these calls sets the output order, whatever order the property set holds
        // its values in.
        MetadataXmlWriter.WriteProperty(IUr.Title, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Created, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Modified, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Identifier, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Language, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Description, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Subject, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Creator, properties, writer, prefix);
        MetadataXmlWriter.WriteProperty(IUr.Rights, properties, writer, prefix);
        writer.jpiFc(elementName);
    }

    private static void WriteProperty(IUr property, VUr properties, VCk writer, string prefix)
    {
        // A property with no value produces no writer call, so missing properties simply leave
        // nothing in the output.
        object value = properties.j(property);
        if (value == null)
        {
            return;
        }
        // Each case formats the prefix into its own format string and passes a shared fixed first
        // argument plus the value. Title and Identifier pass the raw object, Created and Modified
        // pass v() of a tU4, and the rest convert through a matching ET method. A stored value of
        // another type makes the cast throw InvalidCastException, and any property kind not listed
        // writes nothing.
        switch (property)
        {
            case IUr.Title:
                {
                    writer.p(string.Format(YFP.O(-746336927), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        value
                    });
                    break;
                }
            case IUr.Created:
                {
                    writer.p(string.Format(YFP.O(-746336932), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ((tU4)value).v()
                    });
                    break;
                }
            case IUr.Modified:
                {
                    writer.p(string.Format(YFP.O(-746336948), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ((tU4)value).v()
                    });
                    break;
                }
            case IUr.Identifier:
                {
                    writer.p(string.Format(YFP.O(-746336963), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        value
                    });
                    break;
                }
            case IUr.Language:
                {
                    writer.p(string.Format(YFP.O(-746337003), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ET.e3((vU4)value)
                    });
                    break;
                }
            case IUr.Description:
                {
                    writer.p(string.Format(YFP.O(-746336997), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ET.V3((uU4)value)
                    });
                    break;
                }
            case IUr.Subject:
                {
                    writer.p(string.Format(YFP.O(-746335504), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ET.X3((kUr)value)
                    });
                    break;
                }
            case IUr.Creator:
                {
                    writer.p(string.Format(YFP.O(-746335518), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ET.j3((xUr)value)
                    });
                    break;
                }
            case IUr.Rights:
                {
                    writer.p(string.Format(YFP.O(-746335524), prefix), new object[]
                    {
                        YFP.O(-746004502),
                        ET.y3((UU4)value)
                    });
                    break;
                }
        }
    }

    internal static void WriteEntries(string elementName, NUr[] entries, tUR context)
    {
        // A null array and an empty array are treated alike: nothing is written, not even an empty
        // wrapper.
        if (entries == null || entries.Length == 0)
        {
            return;
        }
        VCk writer = context.a3();
        // Every entry gets its own bracketed pair on elementName, holding c() under a fixed key
        // and t() under the same fixed first argument that the property cases use.
        foreach (NUr entry in entries)
        {
            writer.jpiFv(elementName);
            writer.O(YFP.O(-746347276), entry.c());
            writer.jpiFY(YFP.O(-746004502), entry.t());
            writer.jpiFc(elementName);
        }
    }

    internal static void WriteReferences(dUr[] references, tUR context)
    {
        // Unlike entries, all references share one enclosing bracketed pair, which is skipped
        // entirely when there are none.
        if (references == null || references.Length == 0)
        {
            return;
        }
        VCk writer = context.a3();
        writer.jpiFv(YFP.O(-746335564));
        foreach (dUr reference in references)
        {
            // Each reference is written in one call with two fixed keys, one paired with c() and
            // the other with n().
            writer.p(YFP.O(-746335579), new object[]
            {
                YFP.O(-745881819),
                reference.c(),
                YFP.O(-746344999),
                reference.n()
            });
        }
        writer.jpiFc(YFP.O(-746335564));
    }
}
