/*
 * Reads a group-like drawing element from the XML reader into a GroupShape. The static entry
 * points check the current element's local name against the accepted names and return null when it
 * does not match. CreateGroup builds the group and chooses its shape data from the parsed type:
 * Descriptor2 for shape and connector kinds, and GroupShapeData for every other kind. It enters
 * the group in the context, reads its child elements and then leaves it. ReadGroupContent routes
 * each child by name to other readers, recursing for nested groups. Some children are read only
 * for certain kinds, and any other child is skipped so the reader stays aligned.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class GroupShapeBuilder : ReaderBase
{
    private readonly ReaderContext context;

    private GroupShapeBuilder(ReaderContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// A null result leaves the reader where it was, so the caller can try another reader on the
    /// same element.
    /// </summary>
    internal static GroupShape TryCreateGroup(ReaderContext context)
    {
        string text1 = context.GetReader().GetLocalName();
        if (text1 != StringTable2.Lookup(-2076794035) && text1 != StringTable2.Lookup(-2076794097))
        {
            return null;
        }
        return CreateGroup(context, text1);
    }

    /// <summary>
    /// Accepts three element names; when the parsed kind is Canvas, it also records in the document
    /// state that a canvas is present.
    /// </summary>
    internal static GroupShape TryCreateFlaggedGroup(ReaderContext context)
    {
        string text1 = context.GetReader().GetLocalName();
        if (text1 != StringTable2.Lookup(-2076794075) && text1 != StringTable2.Lookup(-2076794107) && text1 != StringTable2.Lookup(-2076794009))
        {
            return null;
        }
        GroupShape group = CreateGroup(context, text1);
        if (group.GetShapeData().GetKind() == ShapeType2.Canvas)
        {
            context.GetDocumentState().SetHasCanvas(true);
        }
        return group;
    }

    private void ReadGroupContent(GroupShape group)
    {
        // The name is captured before the loop because the reader moves onto child elements;
        // ReadNextChild stops at the end of this element.
        string elementName = GetCurrentReader().GetLocalName();
        ShapeType2 kind = group.GetShapeData().GetKind();
        while (GetCurrentReader().ReadNextChild(elementName))
        {
            string name = GetCurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076313241))
            {
                ChartTextReader.ReadShapeProperties(context, (IShapeProperties)group.GetShapeData());
            }
            else if (name == StringTable2.Lookup(-2076766694) || name == StringTable2.Lookup(-2076794071) || name == StringTable2.Lookup(-2076794095))
            {
                Shape shape = LineShapeFactory.CreateShape(context);
                context.AddShape(shape);
            }
            else if (name == StringTable2.Lookup(-2076794075) || name == StringTable2.Lookup(-2076794107))
            {
                // The returned group is discarded here; CreateGroup has already entered and left
                // it in the context.
                TryCreateFlaggedGroup(context);
            }
            else if (name == StringTable2.Lookup(-2076794061))
            {
                ShapeBuilder2.Build(context);
            }
            else if (name == StringTable2.Lookup(-2076313179))
            {
                // Only GroupShapeData can hold a text box, so for shape and connector kinds the
                // element is skipped.
                if (group.GetShapeData() is GroupShapeData)
                {
                    ((GroupShapeData)group.GetShapeData()).SetTextBox(ChartElementWriter.ReadTextBox(context));
                }
                else
                {
                    SkipElement(GetCurrentReader());
                }
            }
            else if (name == StringTable2.Lookup(-2076313134))
            {
                // The element is created on first use, so an element set earlier is kept and read
                // into.
                if (group.GetShapeData().GetElement() == null)
                {
                    group.GetShapeData().SetElement(new DefaultShapeElement());
                }
                ChartTextReader.ReadElement(group.GetShapeData().GetElement(), context);
            }
            else if (name == StringTable2.Lookup(-2076313155))
            {
                ApplyDrawingProperties(group.GetShapeData());
            }
            else if (name == StringTable2.Lookup(-2076313199) || name == StringTable2.Lookup(-2076313150))
            {
                ApplyLocks(group.GetShapeData());
            }
            else if (name == StringTable2.Lookup(-2076906164))
            {
                // The cast holds because CreateGroup gives the Shape kind a Descriptor2; other
                // kinds skip the fill.
                if (kind == ShapeType2.Shape)
                {
                    ((Descriptor2)group.GetShapeData()).Assign(ReadFill());
                }
                else
                {
                    SkipElement(GetCurrentReader());
                }
            }
            else if (name == StringTable2.Lookup(-2076313175))
            {
                if (kind == ShapeType2.Shape)
                {
                    ((Descriptor2)group.GetShapeData()).Assign(ReadLine());
                }
                else
                {
                    SkipElement(GetCurrentReader());
                }
            }
            else if (name == StringTable2.Lookup(-2076793998))
            {
                // Passes the child's own local name, which ParseShapeType turns into the nested
                // group's kind.
                CreateGroup(context, GetCurrentReader().GetLocalName());
            }
            else if (name == StringTable2.Lookup(-2076313103))
            {
                ShapeReader.CreateShape(context);
            }
            else if (name == StringTable2.Lookup(-2076322068))
            {
                // The transform, the nested shape and the extensions are read only for charts; for
                // other kinds those elements are skipped.
                if (kind == ShapeType2.Chart)
                {
                    group.GetShapeData().Transform = ShapeTransformReader2.ParseTransformedShape(GetCurrentReader(), context.GetDocumentState());
                }
                else
                {
                    SkipElement(GetCurrentReader());
                }
            }
            else if (name == StringTable2.Lookup(-2076313213))
            {
                if (kind == ShapeType2.Chart)
                {
                    ShapeReader2.ReadShape(context);
                }
                else
                {
                    SkipElement(GetCurrentReader());
                }
            }
            else if (name == StringTable2.Lookup(-2076322431))
            {
                if (kind == ShapeType2.Chart)
                {
                    ((GroupShapeData)group.GetShapeData()).SetExtensions(ChartFormatter2.ReadExtensions(context));
                }
                else
                {
                    SkipElement(GetCurrentReader());
                }
            }
            else if (name == StringTable2.Lookup(-2076313113))
            {
                // Unlike the branch above, this replaces any existing element with a new
                // FixedKindProvider before reading into it.
                group.GetShapeData().SetElement(new FixedKindProvider());
                ChartTextReader.ReadElement(group.GetShapeData().GetElement(), context);
            }
            else
            {
                SkipElement(GetCurrentReader());
            }
        }
    }

    private void ApplyDrawingProperties(CloneableNode3 data)
    {
        EnsureElement(data);
        data.GetElement().SetFill(ChartTextReader.ReadDrawingProperties(context));
    }

    private void ApplyLocks(CloneableNode3 data)
    {
        EnsureElement(data);
        data.GetElement().SetEffects(ChartTextReader.ReadLocks(context));
    }

    /// <summary>
    /// Charts get a FixedKindProvider and all other kinds get a DefaultShapeElement. An element
    /// that is already present is left in place, so fills and effects can land on the same element.
    /// </summary>
    private static void EnsureElement(CloneableNode3 data)
    {
        bool isChart = data.GetKind() == ShapeType2.Chart;
        if (data.GetElement() == null)
        {
            ShapeElement element;
            if (!isChart)
            {
                element = new DefaultShapeElement();
            }
            else
            {
                element = new FixedKindProvider();
            }
            data.SetElement(element);
        }
    }

    private static GroupShape CreateGroup(ReaderContext context, string @do)
    {
        GroupShape group = new GroupShape(context.GetDocument(), ShapeMarkupLanguage.Dml);
        ShapeType2 e = ParseShapeType(@do);
        // True for shape and connector kinds, which take Descriptor2 data; every other kind takes
        // GroupShapeData.
        bool num = e == ShapeType2.Shape || e == ShapeType2.Connector;
        // Enter comes before the children are read and Leave after, so nested content is read
        // while this group is the context's current node.
        context.Enter((CompositeNode)group);
        CloneableNode3 data;
        if (!num)
        {
            data = new GroupShapeData(e);
        }
        else
        {
            data = new Descriptor2(e);
        }
        group.SetShapeData(data);
        GroupShapeBuilder builder = new GroupShapeBuilder(context);
        builder.ReadGroupContent(group);
        context.Leave(NodeType.GroupShape);
        return group;
    }

    /// <summary>
    /// Reads the children of the line element and returns the last recognised line child, or null
    /// when there is none.
    /// </summary>
    private LineFormat ReadLine()
    {
        LineFormat line = null;
        while (GetCurrentReader().ReadNextChild(StringTable2.Lookup(-2076313175)))
        {
            if (GetCurrentReader().GetLocalName() == StringTable2.Lookup(-2076322056))
            {
                line = ShapeLineParser.Parse(context);
            }
            else
            {
                SkipElement(GetCurrentReader());
            }
        }
        return line;
    }

    /// <summary>
    /// Accepts six fill element names; if several occur, the last one parsed wins, and null means
    /// none was found.
    /// </summary>
    private FillStyle3 ReadFill()
    {
        FillStyle3 fill = null;
        while (GetCurrentReader().ReadNextChild(StringTable2.Lookup(-2076906164)))
        {
            string name = GetCurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076322234) || name == StringTable2.Lookup(-2076322185) || name == StringTable2.Lookup(-2076322159) || name == StringTable2.Lookup(-2076322115) || name == StringTable2.Lookup(-2076322208) || name == StringTable2.Lookup(-2076322136))
            {
                fill = FieldCodeParser.ParseNode(context);
            }
            else
            {
                SkipElement(GetCurrentReader());
            }
        }
        return fill;
    }

    private ReaderBase2 GetCurrentReader()
    {
        return context.GetReader();
    }
}
