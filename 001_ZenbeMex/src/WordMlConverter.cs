/*
 * Reads a WordML table into the document builder. ProcessTable runs the reading between StartTable
 * and EndTable and sends each child element to ReadTableElement, which dispatches on its local
 * name. Nested tables, and one other element, split the current table: it is closed and a fresh
 * Table is pushed for the rest of the content. EndTable drops any table that ended with no rows.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static partial class WordMlConverter
{
    internal static void ProcessTable(DocumentBuilder3 builder)
    {
        StartTable(builder);
        ReadTableContent(builder, new RowFormat());
        EndTable(builder);
    }

    private static void ReadTableContent(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        // The same string-table name also marks a nested table in ReadOtherElement.
        while (builder.Reader().ReadChild(StringTable.GetString(1247643736)))
            ReadTableElement(builder, rowFormat);
    }

    private static void ReadTableElement(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.Reader();
        reader.MoveToContent();
        // In an unsupported context, a data-loss warning is raised and the element's first child
        // is read in its place. If there is no child, the table is closed, an empty paragraph is
        // appended and a new table is started.
        if (builder.IsUnsupportedContext())
        {
            builder.Warn(WarningType.DataLoss, WarningSource.WordML, StringTable.GetString(1247577117));
            if (!reader.ReadChild(reader.GetLocalName()))
            {
                EndTable(builder);
                builder.CurrentNode().AppendChild(new Paragraph(builder.Document()));
                StartTable(builder);
                return;
            }
            ReadTableElement(builder, rowFormat);
            return;
        }

        string name = reader.GetLocalName();
        if (name == StringTable.GetString(1247568792))
        {
            TableStyleSerializer.WriteTableStyle(rowFormat, builder);
        }
        else if (name == StringTable.GetString(1247644878))
        {
            // While the builder's state is skipping, the row is consumed without being built.
            if (!builder.GetState().IsSkipping())
                TableCellWriter.ReadRow(reader, ((Table)(object)builder.CurrentNode()).GetRowFormat(), (LoadContext)null);
            else
                reader.Skip();
        }
        else if (name == StringTable.GetString(1247037959))
        {
            ElementProcessor.Process(builder, rowFormat);
        }
        else if (name == StringTable.GetString(1247786753))
        {
            ContentWriter.Process(builder);
        }
        else if (name == StringTable.GetString(1247652016))
        {
            EditableRangeBuilder.WriteEditableRangeStart(builder);
        }
        else if (name == StringTable.GetString(1247652000))
        {
            EditableRangeBuilder.WriteEditableRangeEnd(builder);
        }
        else
        {
            ReadOtherElement(builder, rowFormat);
        }
    }

    private static void EndTable(DocumentBuilder3 builder)
    {
        // The table is captured before PopTo so it can still be removed or finished after the
        // builder leaves it.
        Table table = (Table)(object)builder.CurrentNode();
        builder.PopTo(NodeType.Table);
        // A table without a first row is removed rather than finished, so a split that leaves an
        // empty part adds nothing.
        if (table.FirstRow == null)
        {
            table.Remove();
            return;
        }
        if (!builder.GetState().IsSkipping())
            builder.FinishTable(table);
    }

    private static void ReadOtherElement(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.Reader();
        string name = reader.GetLocalName();
        // For a nested table, the current table is closed, the inner one is read as a separate
        // table, and a new Table is pushed so the outer content continues in it.
        if (name == StringTable.GetString(1247643736))
        {
            EndTable(builder);
            ProcessTable(builder);
            builder.PushContainer(new Table(builder.Document()));
        }
        else if (name == StringTable.GetString(1247024177))
        {
            EndTable(builder);
            ServiceLocator2.GetFontCache().Update(builder);
            builder.PushContainer(new Table(builder.Document()));
        }
        else if (name == StringTable.GetString(1247568888))
        {
            reader.Skip();
        }
        else if (name == StringTable.GetString(1247644964))
        {
            TableStyleSerializer.WriteShadingProperties(rowFormat, reader);
        }
        else
        {
            // Unknown elements are reported and then unwrapped, with their children read as if
            // they were direct table children.
            builder.Warn(WarningType.UnexpectedContent, WarningSource.WordML,
                string.Format(StringTable.GetString(1247379834), reader.GetPrefix(), reader.GetLocalName()));
            string elementName = reader.GetLocalName();
            while (reader.ReadChild(elementName))
                ReadTableElement(builder, rowFormat);
        }
    }
}
