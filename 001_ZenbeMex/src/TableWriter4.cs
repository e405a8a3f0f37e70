/*
 * Builds tables in a DocumentBuilder3 from a token stream. WriteTable passes a new table to davz,
 * reads elements through WriteTableContent and WriteNode, then passes NodeType.Table to davz and
 * applies alignment. WriteNode dispatches each element by name to a specialised writer and
 * descends into unnamed or unrecognised elements, so nested content reaches the same dispatch. Two
 * branches split the current table: a paragraph element between tables, and a row element that
 * adds nothing, after which an empty paragraph is inserted and a new table continues with copied
 * properties.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TableWriter4
{
    internal static void WriteTable(DocumentBuilder3 builder)
    {
        builder.davz(new Table(builder.abfp()));
        RowFormat rowFormat = new RowFormat();
        // The same RowFormat is threaded through every nested write, so row writers can record
        // settings that are read back after the content, such as the alignment check below.
        rowFormat.bjck(true);
        Table table = (Table)builder.dawm();
        builder.dawc(table);
        WriteTableContent(builder, rowFormat);
        builder.davz(NodeType.Table);
        // Only when the rows asked for center alignment and bedl(4170) holds does the table get
        // 4180 set to Center.
        if (rowFormat.bjda() == TableAlignment.Center && rowFormat.bedl(4170))
        {
            table.fjcp(4180, ZenbeMex.Drawing.HorizontalAlignment.Center);
        }
        // When fgqp() is false, the finished table is passed to davz once more.
        if (!builder.dawu().fgqp())
        {
            builder.davz(table);
        }
    }

    internal static void WriteTableContent(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.abfq();
        // aava is called before the element name is read, and aaux is then asked for each further
        // item of that element; WriteNode runs once per item.
        reader.aava();
        string elementName = reader.aavj();
        while (reader.aaux(elementName))
        {
            WriteNode(builder, rowFormat);
        }
    }

    internal static void WriteNode(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.abfq();
        LoadContext context = builder.dawv();
        string name = reader.aavj();
        // A null name and any unrecognised name both descend through WriteTableContent, so their
        // content is still written rather than skipped.
        if (name == null)
        {
            WriteTableContent(builder, rowFormat);
        }
        else if (name == StringTable.cgza(1247644878))
        {
            // When fgqp() holds, this element goes to dame instead of being written into the
            // table's properties.
            if (builder.dawu().fgqp())
            {
                reader.dame();
            }
            else
            {
                TableCellWriter.cfbu(reader, ((Table)builder.dawm()).fjdc(), context);
            }
        }
        else if (name == StringTable.cgza(1247568792))
        {
            TableStyleEmitter.WriteTable(builder, rowFormat);
        }
        else if (name == StringTable.cgza(1247024177))
        {
            WriteParagraphBetweenTables(builder);
        }
        else if (name == StringTable.cgza(1247037959))
        {
            CellWriter2.cdmx(builder, rowFormat);
        }
        else if (name == StringTable.cgza(1247275261))
        {
            jes.cfdm(builder);
        }
        else if (name == StringTable.cgza(1247275233))
        {
            jes.cfdn(builder);
        }
        else if (name == StringTable.cgza(1247652070))
        {
            CommentImporter.InsertCommentRangeStart(builder);
        }
        else if (name == StringTable.cgza(1247652000))
        {
            EditableRangeBuilder.WriteEditableRangeEnd(builder);
        }
        else if (name == StringTable.cgza(1247652016))
        {
            EditableRangeBuilder.WriteEditableRangeStart(builder);
        }
        else if (name == StringTable.cgza(1247652046))
        {
            CommentImporter.InsertCommentRangeEnd(builder);
        }
        else if (name == StringTable.cgza(1247568755) || name == StringTable.cgza(1247653875))
        {
            ShapeCommandWriter.AddFieldTypeNode(builder);
        }
        else if (name == StringTable.cgza(1247653854) || name == StringTable.cgza(1247568734))
        {
            ShapeCommandWriter.AddRangeNode(builder);
        }
        else if (name == StringTable.cgza(1247653822) || name == StringTable.cgza(1247653790)
            || name == StringTable.cgza(1247653755) || name == StringTable.cgza(1247653728))
        {
            ShapeCommandWriter.AddNullNode(builder);
        }
        else if (name == StringTable.cgza(1247651929))
        {
            ServiceLocator.CreateRowMarkupWriter(rowFormat).ahir(builder);
        }
        else if (name == StringTable.cgza(1247567930))
        {
            CompositeNode current = builder.dawm();
            int count = current.Count;
            ServiceLocator.CreateRowMarkupReader(rowFormat).ajbl(builder);
            // The same container with the same child count means the row reader added nothing, for
            // example 3 children before and 3 after. The table is then closed, an empty paragraph
            // follows it, and a new table with copied properties takes its place.
            if (ReferenceEquals(current, builder.dawm()) && count == current.Count)
            {
                Table previousTable = (Table)builder.dawm();
                builder.davz(NodeType.Table);
                builder.davz(new Paragraph(builder.abfp()));
                builder.davz(NodeType.Paragraph);
                Table nextTable = new Table(builder.abfp());
                CopyTableProperties(previousTable, nextTable);
                builder.davz(nextTable);
            }
        }
        else if (name == StringTable.cgza(1247651927))
        {
            ShapeCommandWriter.AddShapeNode(builder, true);
        }
        else if (name == StringTable.cgza(1247651902))
        {
            ShapeCommandWriter.AddShapeReference(builder, true);
        }
        else if (name == StringTable.cgza(1247651879))
        {
            ShapeCommandWriter.AddShapeNode(builder, false);
        }
        else if (name == StringTable.cgza(1247651848))
        {
            ShapeCommandWriter.AddShapeReference(builder, false);
        }
        else
        {
            WriteTableContent(builder, rowFormat);
        }
    }

    private static void WriteParagraphBetweenTables(DocumentBuilder3 builder)
    {
        // The current table is closed first so the paragraph lands after it, and a new table is
        // opened afterwards for the remaining content.
        builder.davz(NodeType.Table);
        new ParagraphFieldProcessor(new CommandDispatcher(new ServiceContext(), new ILoadObserver()), new ChangeRecorder(new HyperlinkFieldWriter(), new FontRegistry())).awam(builder);
        builder.davz(new Table(builder.abfp()));
    }

    private static void CopyTableProperties(Table source, Table target)
    {
        // The IndexList is copied into a new instance so the two tables don't share one list
        // object; for key 5107 the target gets the parent of the stored node rather than the node
        // itself.
        object indexes = source.fjdc()[5103];
        if (indexes != null)
        {
            IndexList copy = new IndexList();
            copy.djhr((IndexList)indexes);
            target.fjdc().eekw(5103, copy);
        }
        object node = source.fjdc()[5107];
        if (node != null)
        {
            target.fjdc().eekw(5107, ((INode)node).Parent());
        }
    }
}
