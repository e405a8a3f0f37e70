/*
 * Reads table and row property markup from the current element of a DocumentWriter3's reader into
 * a TableProperties model, keyed by integer property codes. A shared dispatcher,
 * ReadTablePropertyElement, handles the element names common to tables and rows, while the
 * table-level loop first intercepts a few names of its own. Separate helpers each consume the
 * children or attributes of one element: borders, cell margins, positioning and an on/off
 * attribute. Legacy markup takes a separate, much smaller path, and only the table-level entry
 * with style enabled finishes by applying the table style.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TablePropertyReader
{
    /// <summary>
    /// Full form: positioning is read, and the table style is applied after the loop.
    /// </summary>
    internal static void WriteTableProperties(DocumentWriter3 reader, TableProperties model)
    {
        ReadTableProperties(reader, model, /*nestedProperties:*/false);
    }

    /// <summary>
    /// Nested form: the positioning element is skipped and no style is applied, so the properties
    /// stay as read.
    /// </summary>
    internal static void WriteTablePropertiesNoStyle(DocumentWriter3 reader, TableProperties model)
    {
        ReadTableProperties(reader, model, /*nestedProperties:*/true);
    }

    private static void ReadTableProperties(DocumentWriter3 reader, TableProperties model,
        bool nestedProperties)
    {
        var host = reader.GetReader();
        var fileVersion = reader.GetParseState();

        // Moves back from any attribute to the element itself, so that its name can serve as the
        // end marker for the loop below.
        host.MoveToElement();

        // Legacy markup is handled by its own reader and never reaches the style application at
        // the end.
        if (reader.GetSettings().IsLegacyMarkup())
        {
            ReadLegacyTableProperties(reader, model);
            return;
        }

        // Holds the current element's local name, which ReadUntilElement uses to stop at that
        // element's end.
        var outerDepth = host.GetLocalName();
        while (host.ReadUntilElement(outerDepth))
        {
            var name = host.GetLocalName();

            if (name == StringTable2.Lookup(-2076399612))
            {
                // The read value is resolved through the writer's style lookup, with the argument
                // 11, before SetIndent stores it.
                var styleId = reader.ResolveStyleIndex(host.ReadValueString(), 11);
                model.SetIndent(styleId);
            }
            else if (name == StringTable2.Lookup(-2076399563))
            {
                if (nestedProperties)
                    continue;
                ReadPositioningAttributes(host, model, fileVersion);
            }
            else if (name == StringTable2.Lookup(-2076399584))
            {
                // Property 4350 is set to false only for one specific value, and any other value
                // leaves it unset.
                if (!(host.ReadValueString() == StringTable2.Lookup(-2076399478)))
                    continue;
                model.SetValue(4350, false);
            }
            else if (name == StringTable2.Lookup(-2076399529))
            {
                model.SetValue(4380, host.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076399546))
            {
                model.SetValue(4500, host.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076399508))
            {
                model.SetValue(4510, host.ReadIntValue());
            }
            else
            {
                // Names not handled above fall through to the shared element dispatcher.
                ReadTablePropertyElement(reader, model);
            }
        }

        if (nestedProperties)
            return;

        reader.ApplyStyle(model, StyleType.Table);
    }

    /// <summary>
    /// Inside legacy markup only one child element is understood, and it is read as the on/off
    /// attribute. Every other child is passed to FlushWarning.
    /// </summary>
    private static void ReadLegacyTableProperties(DocumentWriter3 reader, TableProperties model)
    {
        var cellReader = reader.GetReader();
        var cellName = cellReader.GetLocalName();

        while (cellReader.ReadUntilElement(cellName))
        {
            if (cellReader.GetLocalName() == StringTable2.Lookup(-2076399482))
            {
                ReadOnOffAttribute(cellReader, model);
            }
            else
            {
                cellReader.FlushWarning();
            }
        }
    }

    /// <summary>
    /// Iterates the element's attributes and maps each known one to a property code, while
    /// unrecognised attributes are read past without effect. Codes 4170 and 4190 are stored through
    /// PropertyWriter.SetPositionValue rather than a direct SetValue.
    /// </summary>
    private static void ReadPositioningAttributes(ReaderBase2 reader, TableProperties model, ParseState3 fileVersion)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076399392))
            {
                model.SetValue(4160, WordEnumMappings.ParseRelativeVerticalPosition(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076398825))
            {
                model.SetValue(4150, WordEnumMappings.ParseHorizontalPositionOrPage(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076398842))
            {
                model.SetValue(4180, WordEnumMappings.ParseHorizontalAlignment(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076398794))
            {
                model.SetValue(4200, WordEnumMappings.ParseVerticalAlignment(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076398810))
            {
                PropertyWriter.SetPositionValue(model, 4170, reader.ReadIntPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076398766))
            {
                PropertyWriter.SetPositionValue(model, 4190, reader.ReadIntPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076399434))
            {
                model.SetValue(4210, reader.ReadIntPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076399397))
            {
                model.SetValue(4270, reader.ReadIntPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076399409))
            {
                model.SetValue(4220, reader.ReadIntPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076399363))
            {
                model.SetValue(4280, reader.ReadIntPoints(fileVersion));
            }
        }
    }

    /// <summary>
    /// Legacy markup yields only a warning here. Otherwise every child up to the end of a fixed
    /// element is routed through the shared dispatcher, so rows accept the same names as tables.
    /// </summary>
    internal static void WriteRowPropertiesList(DocumentWriter3 reader, TableProperties model)
    {
        var cellReader = reader.GetReader();

        if (reader.GetSettings().IsLegacyMarkup())
        {
            cellReader.FlushWarning();
            return;
        }

        while (cellReader.ReadUntilElement(StringTable2.Lookup(-2076357320)))
        {
            ReadTablePropertyElement(reader, model);
        }
    }

    /// <summary>
    /// Handles the element at the reader's position by its local name. Each known name writes one
    /// property or delegates to a helper, and any other element is skipped to its end so the
    /// caller's loop stays aligned.
    /// </summary>
    private static void ReadTablePropertyElement(DocumentWriter3 reader, TableProperties model)
    {
        var reader2 = reader.GetReader();
        var name = reader2.GetLocalName();

        if (name == StringTable2.Lookup(-2076398770))
        {
            model.SetValue(4230, reader2.ReadPreferredWidth(reader.GetParseState()));
        }
        else if (name == StringTable2.Lookup(-2076407069))
        {
            model.SetAlignment(TableEnumConverter.ParseTableAlignment(reader2.ReadValueString(), reader.GetParseState()));
        }
        else if (name == StringTable2.Lookup(-2076407048))
        {
            // A null result means no width was given, and property 4290 is left as it was.
            PreferredWidth preferredWidth = reader2.ReadOptionalWidth(reader.GetParseState());
            if (preferredWidth == null)
                return;

            model.SetValue(4290, preferredWidth);
        }
        else if (name == StringTable2.Lookup(-2076398738))
        {
            model.SetValue(4340, reader2.ReadWidthPoints(reader.GetParseState()));
        }
        else if (name == StringTable2.Lookup(-2076398695))
        {
            ReadBorderSet(reader2, model, reader.GetParseState());
        }
        else if (name == StringTable2.Lookup(-2076406284))
        {
            model.SetValue(4330, reader2.ReadShading());
        }
        else if (name == StringTable2.Lookup(-2076399482))
        {
            ReadOnOffAttribute(reader2, model);
        }
        else if (name == StringTable2.Lookup(-2076398712))
        {
            ReadCellMargins(reader2, model, reader.GetParseState());
        }
        else if (name == StringTable2.Lookup(-2076398674))
        {
            model.SetValue(4140, ShadingReader2.Read(reader2, reader.GetParseState()));
        }
        else if (name == StringTable2.Lookup(-2076398632) || name == StringTable2.Lookup(-2076398642))
        {
            // Both element names go to the same border reader, which takes the whole
            // DocumentWriter3.
            CellBorderWriter.ReadBorders(reader, model);
        }
        else if (name == StringTable2.Lookup(-2076398725))
        {
            model.SetStyleIdentifier(reader2.ReadValueString());
        }
        else if (name == StringTable2.Lookup(-2076398657))
        {
            model.SetStyleName(reader2.ReadValueString());
        }
        else
        {
            reader2.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads border children until the border set element ends. Two pairs of names map to the same
    /// codes, 4060 and 4080. The second name of each pair also calls MarkStrictName on the parse
    /// state before reading.
    /// </summary>
    private static void ReadBorderSet(ReaderBase2 reader, TableProperties model, ParseState3 fileVersion)
    {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076398695)))
        {
            var name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076939414))
            {
                model.SetValue(4050, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076939395))
            {
                model.SetValue(4060, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2077014167))
            {
                fileVersion.MarkStrictName();
                model.SetValue(4060, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076799589))
            {
                model.SetValue(4070, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076799633))
            {
                model.SetValue(4080, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076934422))
            {
                fileVersion.MarkStrictName();
                model.SetValue(4080, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2077014131))
            {
                model.SetValue(4090, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2077014081))
            {
                model.SetValue(4100, reader.ReadBorder());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Sets 4240 to true unless the matching attribute has one particular value. If that attribute
    /// is absent, the property is not touched.
    /// </summary>
    private static void ReadOnOffAttribute(ReaderBase2 reader, TableProperties model)
    {
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076907344))
            {
                model.SetValue(4240, reader.GetValue() != StringTable2.Lookup(-2076770193));
            }
        }
    }

    /// <summary>
    /// Uses the same child names as the border set. The first maps to the left margin, and the
    /// second and its alternate to left padding. The next three map likewise to the right side, and
    /// the alternates again call MarkStrictName.
    /// </summary>
    private static void ReadCellMargins(ReaderBase2 reader, TableProperties model, ParseState3 fileVersion)
    {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076398712)))
        {
            var name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076939414))
            {
                model.SetLeftMargin(reader.ReadWidthPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076939395))
            {
                model.SetLeftPadding(reader.ReadWidthPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2077014167))
            {
                fileVersion.MarkStrictName();
                model.SetLeftPadding(reader.ReadWidthPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076799589))
            {
                model.SetRightMargin(reader.ReadWidthPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076799633))
            {
                model.SetRightPadding(reader.ReadWidthPoints(fileVersion));
            }
            else if (name == StringTable2.Lookup(-2076934422))
            {
                fileVersion.MarkStrictName();
                model.SetRightPadding(reader.ReadWidthPoints(fileVersion));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }
}
