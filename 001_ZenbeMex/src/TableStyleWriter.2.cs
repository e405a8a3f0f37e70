/*
 * Reads table properties from the reader's current element into a TableProperties, even though the
 * entry points are named Write. Both style entry points go through ReadTableProperties. For a full
 * style, that method first seeds defaults, then reads the floating position, and finally applies
 * the result to the context as a table style; the body form skips those steps. Children it does
 * not handle itself go to ReadTableProperty, which WriteTableConditionals also uses and which
 * dispatches to the border, look and options readers. Names come from StringTable2 lookups, and
 * properties are set by numeric id.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TableStyleWriter
{
    internal static void WriteTableStyle(TableProperties props, DocumentWriter3 context)
    {
        ReadTableProperties(props, context, false);
    }

    internal static void WriteTableStyleBody(TableProperties props, DocumentWriter3 context)
    {
        ReadTableProperties(props, context, true);
    }

    private static void ReadTableProperties(TableProperties props, DocumentWriter3 context, bool isBody)
    {
        ReaderBase2 reader = context.GetReader();
        reader.MoveToElement();
        // While the context state is ignoring, the element's children are not read. A warning is
        // flushed, props stays untouched and no style is applied.
        if (context.GetState().IsIgnoring())
        {
            reader.FlushWarning();
            return;
        }

        if (!isBody)
        {
            // Defaults are set before the children are read, so a matching child overrides them.
            // Property 4140 is replaced by the child that ReadTableProperty parses from hex.
            props.SetAllowAutoFit(true);
            props.SetValue(4140, TableStyleOptions.Default2003);
        }

        string localName;
        string elementName = reader.GetLocalName();
        // elementName is captured once, and ReadNextChild uses it to walk only this element's
        // children until the element ends.
        while (reader.ReadNextChild(elementName))
        {
            localName = reader.GetLocalName();
            if (localName == StringTable2.Lookup(-2076399612))
            {
                props.SetStyleName(context.ResolveStyleName(reader.ReadValueString(), 11));
            }
            else if (localName == StringTable2.Lookup(-2076399563))
            {
                // The floating position is read only for a full style.
                if (!isBody)
                    ReadFloatingPosition(props, reader);
            }
            else if (localName == StringTable2.Lookup(-2076399584))
            {
                // Property 4350 is set to false only when the value matches one particular string.
                // Any other value leaves the property as it was.
                if (reader.ReadValueString() == StringTable2.Lookup(-2076270176))
                    props.SetValue(4350, false);
            }
            else if (localName == StringTable2.Lookup(-2076661167))
            {
                reader.SkipToEnd();
            }
            else if (localName == StringTable2.Lookup(-2076399529))
            {
                props.SetValue(4380, reader.ReadToggle());
            }
            else if (localName == StringTable2.Lookup(-2076399546))
            {
                props.SetValue(4500, reader.ReadIntValue());
            }
            else if (localName == StringTable2.Lookup(-2076399508))
            {
                props.SetValue(4510, reader.ReadIntValue());
            }
            else
            {
                // Any other child goes to ReadTableProperty, the same reader
                // WriteTableConditionals uses, which skips names it does not know.
                ReadTableProperty(props, context);
            }
        }

        if (!isBody)
            context.ApplyStyleProperties(props, StyleType.Table);
    }

    private static void ReadFloatingPosition(TableProperties props, ReaderBase2 reader)
    {
        // Attributes are read one at a time. An unrecognised name throws
        // ArgumentOutOfRangeException carrying that name, and the exception ends the reading of
        // the whole style.
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            // Four attributes are stored as plain ints and four are parsed into enums by
            // WordEnumMappings. The remaining two go through PropertyWriter.SetInt instead of
            // SetValue.
            if (name == StringTable2.Lookup(-2076399434))
                props.SetValue(4210, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076399397))
                props.SetValue(4270, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076399409))
                props.SetValue(4220, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076399363))
                props.SetValue(4280, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076399392))
                props.SetValue(4160, WordEnumMappings.ParseRelativeVerticalPosition(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076398825))
                props.SetValue(4150, WordEnumMappings.ParseHorizontalPositionOrPage(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076398842))
                props.SetValue(4180, WordEnumMappings.ParseHorizontalAlignment(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076398810))
                PropertyWriter.SetInt(props, 4170, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076398794))
                props.SetValue(4200, WordEnumMappings.ParseVerticalAlignment(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076398766))
                PropertyWriter.SetInt(props, 4190, reader.ValueInt());
            else
                throw new ArgumentOutOfRangeException(reader.GetLocalName());
        }
    }

    internal static void WriteTableConditionals(TableProperties props, DocumentWriter3 context)
    {
        ReaderBase2 reader = context.GetReader();
        // Only the properties handled by ReadTableProperty are read here, so no style name,
        // defaults or style application are involved.
        while (reader.ReadNextChild(StringTable2.Lookup(-2076357320)))
            ReadTableProperty(props, context);
    }

    private static void ReadTableProperty(TableProperties props, DocumentWriter3 context)
    {
        ReaderBase2 reader = context.GetReader();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076398770))
        {
            props.SetValue(4230, reader.ReadPreferredWidth(null));
        }
        else if (name == StringTable2.Lookup(-2076407069))
        {
            props.SetAlignment(TableEnumConverter.ParseTableAlignment(reader.ReadValueString(), null));
        }
        else if (name == StringTable2.Lookup(-2076407048))
        {
            PreferredWidth width = reader.ReadOptionalWidth(null);
            // If there is no width, the method returns without setting 4290, so any earlier value
            // is kept.
            if (width == null)
                return;
            props.SetValue(4290, width);
        }
        else if (name == StringTable2.Lookup(-2076398738))
        {
            props.SetValue(4340, reader.ReadWidthPoints(null));
        }
        else if (name == StringTable2.Lookup(-2076398695))
        {
            ReadBorders(props, reader);
        }
        else if (name == StringTable2.Lookup(-2076406284))
        {
            props.SetValue(4330, reader.ReadShading());
        }
        else if (name == StringTable2.Lookup(-2076399482))
        {
            ReadLook(props, reader);
        }
        else if (name == StringTable2.Lookup(-2076398712))
        {
            WriteTableOptions(props, reader);
        }
        else if (name == StringTable2.Lookup(-2076398674))
        {
            // The value is parsed from a hex string to an int before conversion, and it overrides
            // the default set for full styles.
            props.SetValue(4140, PropertyWriter.ToTableStyleOptions(ValueConverter8.ParseHexInt(reader.ReadValueString())));
        }
        else if (name == StringTable2.Lookup(-2076270647))
        {
            FieldWriter2.ReadPropertyChange(context, props);
        }
        else
        {
            reader.SkipToEnd();
        }
    }

    private static void ReadBorders(TableProperties props, ReaderBase2 reader)
    {
        // Six child names map to ids 4050 through 4100 in steps of 10, and any other child is
        // skipped.
        while (reader.ReadNextChild(StringTable2.Lookup(-2076398695)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076939414))
                props.SetValue(4050, reader.ReadBorder());
            else if (name == StringTable2.Lookup(-2076939395))
                props.SetValue(4060, reader.ReadBorder());
            else if (name == StringTable2.Lookup(-2076799589))
                props.SetValue(4070, reader.ReadBorder());
            else if (name == StringTable2.Lookup(-2076799633))
                props.SetValue(4080, reader.ReadBorder());
            else if (name == StringTable2.Lookup(-2077014131))
                props.SetValue(4090, reader.ReadBorder());
            else if (name == StringTable2.Lookup(-2077014081))
                props.SetValue(4100, reader.ReadBorder());
            else
                reader.SkipToEnd();
        }
    }

    private static void ReadLook(TableProperties props, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            // Only one attribute name is acted on. Property 4240 becomes true for any value except
            // one specific string.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076907344))
                props.SetValue(4240, reader.GetValue() != StringTable2.Lookup(-2076270592));
        }
    }

    internal static void WriteTableOptions(TableProperties props, ReaderBase2 reader)
    {
        while (reader.ReadNextChild(StringTable2.Lookup(-2076398712)))
        {
            string name = reader.GetLocalName();
            // These four names are the same lookups that ReadBorders uses for its first four
            // borders, but here they set margins and paddings. Every other child is skipped.
            if (name == StringTable2.Lookup(-2076939414))
                props.SetLeftMargin(reader.ReadWidthPoints(null));
            else if (name == StringTable2.Lookup(-2076939395))
                props.SetLeftPadding(reader.ReadWidthPoints(null));
            else if (name == StringTable2.Lookup(-2076799589))
                props.SetRightMargin(reader.ReadWidthPoints(null));
            else if (name == StringTable2.Lookup(-2076799633))
                props.SetRightPadding(reader.ReadWidthPoints(null));
            else
                reader.SkipToEnd();
        }
    }
}
