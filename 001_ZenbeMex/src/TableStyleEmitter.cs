/*
 * Reads table row and cell property elements from the builder's token reader into a RowFormat,
 * matching each child element name and storing what it parses under a numeric key through eekw or
 * through dedicated RowFormat setters. WriteTable and WriteTableContent both enter
 * ReadRowProperties and differ only in contentOnly, which skips the child handled by
 * ReadFloatingPosition and the final davz call. Names ReadRowProperties does not match fall
 * through to ReadRowElement, which forwards nested groups to ReadBorders, ReadCellMargins and
 * ReadLayout. When builder.dawu().fgqp() holds, ReadRowProperties and WriteElements take a
 * separate short path.
 */
using System.Web;
using ZenbeMex;

internal static class TableStyleEmitter
{
    internal static void WriteTable(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        ReadRowProperties(builder, rowFormat, false);
    }

    internal static void WriteTableContent(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        ReadRowProperties(builder, rowFormat, true);
    }

    /// <summary>
    /// reader.aava runs before the fgqp check, so both paths get it; the parent name is read once
    /// and bounds the loop over its children.
    /// </summary>
    private static void ReadRowProperties(DocumentBuilder3 builder, RowFormat rowFormat, bool contentOnly)
    {
        TokenReader3 reader = builder.abfq();
        LoadContext context = builder.dawv();
        reader.aava();
        // On this path only tcPr children are read, through ReadCellProperties, and davz is never
        // called.
        if (builder.dawu().fgqp())
        {
            ReadCellProperties(builder, rowFormat);
            return;
        }
        string parentName = reader.aavj();
        while (reader.aaux(parentName))
        {
            string name = reader.aavj();
            if (name == "cnfStyle")
            {
                // The cnfStyle text is converted by builder.dawi with 11 before it reaches bjck.
                int style = builder.dawi(reader.damh(), 11);
                rowFormat.bjck(style);
                continue;
            }

            if (name == StringTable.cgza(1247645313))
            {
                // Content-only reading passes over this child without calling
                // ReadFloatingPosition.
                if (contentOnly)
                {
                    continue;
                }
                ReadFloatingPosition(reader, rowFormat, context);
                continue;
            }
            if (name == "tblHeader")
            {
                // Only the value "0" stores false under 4350; any other value leaves the key
                // untouched.
                if (!(reader.damh() == "0"))
                {
                    continue;
                }
                rowFormat.eekw(4350, (object)false);
                continue;
            }
            if (name == "tblCellSpacing")
            {
                rowFormat.eekw(4380, (object)reader.damj());
                continue;
            }
            if (name == "cantSplit")
            {
                rowFormat.eekw(4500, (object)reader.dami());
                continue;
            }
            if (name == "trHeight")
            {
                rowFormat.eekw(4510, (object)reader.dami());
                continue;
            }
            // Every other name, known or not, is handled by ReadRowElement.
            ReadRowElement(builder, rowFormat);
        }
        if (contentOnly)
        {
            return;
        }
        // Reached only from WriteTable, after every child has been read.
        builder.davz((BorderStyleTarget)rowFormat, StyleType.Table);
    }

    /// <summary>
    /// tcPr children go to ReadLayout; every other child is passed to reader.dame.
    /// </summary>
    private static void ReadCellProperties(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.abfq();
        string parentName = reader.aavj();
        while (reader.aaux(parentName))
        {
            if (reader.aavj() == "tcPr")
            {
                ReadLayout(reader, rowFormat);
            }
            else
            {
                reader.dame();
            }
        }
    }

    private static void ReadFloatingPosition(TokenReader3 reader, RowFormat rowFormat, LoadContext context)
    {
        // Loops with reader.aavb; a null name or a name matching no branch stores nothing.
        while (reader.aavb())
        {
            string name = reader.aavj();
            if (name == null)
            {
                continue;
            }

            if (name == "tcMar/bottom")
            {
                rowFormat.eekw(4210, (object)reader.dams(context));
            }
            else if (name == "hMerge")
            {
                rowFormat.eekw(4270, (object)reader.dams(context));
            }
            else if (name == "noWrap")
            {
                rowFormat.eekw(4220, (object)reader.dams(context));
            }
            else if (name == "vMerge")
            {
                rowFormat.eekw(4280, (object)reader.dams(context));
            }
            else if (name == "vAlign")
            {
                // These four branches convert the text from reader.aavm through WordEnumConverter
                // instead of reading a typed value with dams.
                rowFormat.eekw(4160, (object)WordEnumConverter.ParseRelativeVerticalPosition(reader.aavm()));
            }
            else if (name == "hideMark")
            {
                rowFormat.eekw(4150, (object)WordEnumConverter.ParseRelativeHorizontalPositionWithPage(reader.aavm()));
            }
            else if (name == StringTable.cgza(1247645074))
            {
                rowFormat.eekw(4180, (object)WordEnumConverter.ParseHorizontalAlignment(reader.aavm()));
            }
            else if (name == StringTable.cgza(1247645058))
            {
                rowFormat.eekw(4200, (object)WordEnumConverter.ParseVerticalAlignment(reader.aavm()));
            }
            else if (name == "tcMar")
            {
                // These two keys are stored through RtfHelper.cwru rather than eekw.
                RtfHelper.cwru(rowFormat, 4170, reader.dams(context));
            }
            else if (name == "hideY")
            {
                RtfHelper.cwru(rowFormat, 4190, reader.dams(context));
            }
        }
    }

    /// <summary>
    /// On the fgqp path the whole element goes to reader.dame; otherwise each child within the
    /// namespace passed to aaux is handed to ReadRowElement.
    /// </summary>
    internal static void WriteElements(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.abfq();
        if (builder.dawu().fgqp())
        {
            reader.dame();
            return;
        }
        while (reader.aaux("http://schemas.microsoft.com/office/word/2003/wordml"))
        {
            ReadRowElement(builder, rowFormat);
        }
    }

    /// <summary>
    /// Handles one child element; any name not listed here is passed to reader.aauy.
    /// </summary>
    private static void ReadRowElement(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.abfq();
        string name = reader.aavj();
        if (name == "cellMar/bottom")
        {
            ZenbeMex.Tables.PreferredWidth width = reader.dami(builder.dawv());
            // A null width leaves key 4290 unset.
            if (width == null)
            {
                return;
            }
            rowFormat.eekw(4290, (object)width);
            return;
        }
        if (name == "hMerge.first")
        {
            rowFormat.bjcl(reader.damh());
            return;
        }
        if (name == "textFlow")
        {
            ReadBorders(reader, rowFormat, builder.dawv());
            return;
        }
        if (name == "tcPr/vMerge")
        {
            ReadCellMargins(reader, rowFormat, builder.dawv());
            return;
        }
        if (name == "hMerge.previous")
        {
            rowFormat.bjck(reader.damh());
            return;
        }
        if (name == "hRule")
        {
            rowFormat.eekw(4230, (object)(reader.damh(builder.dawv())));
            return;
        }
        if (name == "wA")
        {
            rowFormat.bjcl(TableValueConverter.ParseTableAlignment(reader.damh(), builder.dawv()));
            return;
        }
        if (name == "wAfter")
        {
            rowFormat.eekw(4340, (object)(reader.dame(builder.dawv())));
            return;
        }
        if (name == StringTable.cgza(1247650496))
        {
            rowFormat.eekw(4330, (object)reader.damn());
            return;
        }
        if (name == "tcPr")
        {
            ReadLayout(reader, rowFormat);
            return;
        }
        if (name == "gridAfter")
        {
            rowFormat.eekw(4140, (object)(ColumnHelper.dnqy(reader, builder.dawv())));
            return;
        }
        // Both StringTable names go to ShapeCommandWriter.ProcessEntryFields, which receives the
        // builder rather than the reader.
        if (name == StringTable.cgza(1247644916) || name == StringTable.cgza(1247644890))
        {
            ShapeCommandWriter.ProcessEntryFields(builder, rowFormat);
            return;
        }
        reader.aauy();
    }

    /// <summary>
    /// Reads the children of textFlow into keys 4050 to 4100; two names call context.cetk first and
    /// then store under the same key as the branch before them, 4060 and 4080.
    /// </summary>
    private static void ReadBorders(TokenReader3 reader, RowFormat rowFormat, LoadContext context)
    {
        while (reader.aaux("textFlow"))
        {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247104922))
            {
                rowFormat.eekw(4050, (object)reader.damm());
            }
            else if (name == "btLr")
            {
                rowFormat.eekw(4060, (object)reader.damm());
            }
            else if (name == StringTable.cgza(1246911068))
            {
                context.cetk();
                rowFormat.eekw(4060, (object)reader.damm());
            }
            else if (name == "tbLrV")
            {
                rowFormat.eekw(4070, (object)reader.damm());
            }
            else if (name == StringTable.cgza(1247259727))
            {
                rowFormat.eekw(4080, (object)reader.damm());
            }
            else if (name == StringTable.cgza(1247105901))
            {
                context.cetk();
                rowFormat.eekw(4080, (object)reader.damm());
            }
            else if (name == StringTable.cgza(1246911024))
            {
                rowFormat.eekw(4090, (object)reader.damm());
            }
            else if (name == StringTable.cgza(1246911010))
            {
                rowFormat.eekw(4100, (object)reader.damm());
            }
            else
            {
                reader.aauy();
            }
        }
    }

    /// <summary>
    /// Only vAlign is used: it stores true under 4240 unless the text is "both", e.g. "top" gives
    /// true and "both" gives false.
    /// </summary>
    private static void ReadLayout(TokenReader3 reader, RowFormat rowFormat)
    {
        while (reader.aavb())
        {
            if (reader.aavj() == "vAlign")
            {
                rowFormat.eekw(4240, (object)(reader.aavm() != "both"));
            }
        }
    }

    /// <summary>
    /// Matches the same six names as the first branches of ReadBorders, but reads values with dame
    /// and passes them to bjcl, bjdg, bjde and bjdi; the names that call cetk reuse the setter of
    /// the branch before them.
    /// </summary>
    private static void ReadCellMargins(TokenReader3 reader, RowFormat rowFormat, LoadContext context)
    {
        while (reader.aaux("tcPr/vMerge"))
        {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247104922))
            {
                rowFormat.bjcl(reader.dame(context));
            }
            else if (name == "btLr")
            {
                rowFormat.bjdg(reader.dame(context));
            }
            else if (name == StringTable.cgza(1246911068))
            {
                context.cetk();
                rowFormat.bjdg(reader.dame(context));
            }
            else if (name == "tbLrV")
            {
                rowFormat.bjde(reader.dame(context));
            }
            else if (name == StringTable.cgza(1247259727))
            {
                rowFormat.bjdi(reader.dame(context));
            }
            else if (name == StringTable.cgza(1247105901))
            {
                context.cetk();
                rowFormat.bjdi(reader.dame(context));
            }
            else
            {
                reader.aauy();
            }
        }
    }
}
