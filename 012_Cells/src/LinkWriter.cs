/// <summary>
/// Writes one element whose name is the pooled string set in the constructor. WriteElement emits a
/// start tag whose suffix depends on whether the settings are default. It then writes the optional
/// DateBase attribute, the shared content from WriteCommon, WriteDetails and WriteItems, and, for
/// non-default settings, an iteration block. WriteHeader writes a separate header element with
/// count and delimiter attributes.
/// </summary>
sealed class LinkWriter : OdsElementWriter
{
    internal LinkWriter(Section2 section)
        : base(section)
    {
        elementName = StringPool.Lookup(-188021414);
    }

    internal override void WriteElement(MarkupWriter writer)
    {
        bool isDefault = OdsElementWriter.IsDefault(settings);
        if (isDefault)
        {
            writer.WriteStart(elementName + StringPool.Lookup(-188021348));
        }
        else
        {
            writer.WriteStart(elementName + StringPool.Lookup(-188021661));
        }

        if (settings.DateBase != null)
        {
            writer.WriteAttribute(StringPool.Lookup(-188022195), settings.DateBase);
        }

        WriteCommon(writer, false, isDefault, false);
        WriteDetails(writer);
        WriteItems(writer);
        // The iteration block needs non-default settings and Iteration. Its child elements also
        // need DateBase and Iteration.Values, which must hold at least four values, written as two
        // pairs.
        if (!isDefault && settings.Iteration != null)
        {
            ElementWriter elementWriter = new ElementWriter(writer, context, StringPool.Lookup(-187829861), indent);
            elementWriter.Open(StringPool.Lookup(-188021643));
            if (settings.DateBase != null && settings.Iteration.Values != null)
            {
                // These three starts are matched by the three WriteEnd calls below, leaving only
                // the outer element open.
                writer.WriteStart(elementName + StringPool.Lookup(-188021692));
                writer.WriteStart(StringPool.Lookup(-188021686));
                writer.WriteAttribute(StringPool.Lookup(-187886137), StringConverter.LongToText((long)settings.Iteration.Values[0]));
                writer.WriteAttribute(StringPool.Lookup(-187830158), StringConverter.LongToText((long)settings.Iteration.Values[1]));
                writer.WriteEnd();
                writer.WriteStart(StringPool.Lookup(-188022253));
                writer.WriteAttribute(StringPool.Lookup(-188021666), StringConverter.LongToText((long)settings.Iteration.Values[2]));
                writer.WriteAttribute(StringPool.Lookup(-188021727), StringConverter.LongToText((long)settings.Iteration.Values[3]));
                writer.WriteEnd();
                writer.WriteEnd();
            }
        }

        // Closes the element started at the top of the method.
        writer.WriteEnd();
    }

    internal override void WriteHeader(MarkupWriter writer, string prefix, bool closed)
    {
        writer.WriteStart(elementName + StringPool.Lookup(-188021720));
        if (context.Template != null)
        {
            writer.WriteAttribute(StringPool.Lookup(-187707662), context.Template.Text);
        }
        else
        {
            int count = settings.GetCount();
            if (count == 0)
            {
                // A count of 0 is written as 1, so the attribute never holds 0.
                count = 1;
            }

            writer.WriteAttribute(StringPool.Lookup(-187707662), ColorCodec.ToText(count));
        }

        string delimiter = settings.GetDelimiter();
        // The delimiter attribute is left out for null or empty text.
        if (!string.IsNullOrEmpty(delimiter))
        {
            writer.WriteAttribute(StringPool.Lookup(-187747854), delimiter);
        }

        writer.WriteEnd();
    }
}
