/*
 * Coordinates layout of floating shapes for one document. A ShapeWrapChecker built from the
 * document decides which shapes and paragraphs qualify, a ShapeLayouter places accepted shapes,
 * and each placed shape's context is kept in an ordered list. UpdateShape then attaches paragraph
 * formats to a shape's context, and FindShapeParagraphs builds lines against the collected shapes.
 * The checker, the layouter and the list are created once in the constructor and shared by every
 * later call.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class LayoutSession
{
    private ParagraphWeights layoutOptions;

    private ShapeWrapChecker documentContext;

    private readonly ShapeLayouter shapeLayouter;

    private Paragraph placeholderParagraph;

    private readonly OrderedShapeList shapes = new OrderedShapeList();

    internal LayoutSession(DocumentModel2 document)
    {
        SetDocumentContext(new ShapeWrapChecker(document));
        SetLayoutOptions(new ParagraphWeights());
        // The layouter gets the same shapes list and options objects the session holds, so shapes
        // inserted later by TryAddShape are in the list it was given.
        shapeLayouter = new ShapeLayouter(GetDocumentContext(), shapes, GetLayoutOptions());
    }

    internal bool CanAcceptShape(Shape shape)
    {
        return GetDocumentContext().IsWrappableShape(shape);
    }

    internal bool CanAcceptParagraph(Paragraph paragraph)
    {
        return GetDocumentContext().ContainsOnlyShapes(paragraph);
    }

    internal bool TryAddShape(Shape shape)
    {
        // A shape is stored only if the checker accepts it and the layouter succeeds. Otherwise
        // nothing is inserted and false is returned.
        if (!CanAcceptShape(shape))
        {
            return false;
        }

        ShapeContext3 context = new ShapeContext3(shape);
        if (!shapeLayouter.TryLayout(context))
        {
            return false;
        }

        shapes.InsertSorted(context);
        return true;
    }

    internal void UpdateShape(Shape shape, IParagraphFormat layoutEntity)
    {
        // Expects the shape to have been stored earlier through TryAddShape.
        ShapeContext3 context = shapes.FindByShape(shape);
        // Page-relative shapes, and blocks with no collected paragraphs, get the shared
        // placeholder paragraph instead.
        if (!ShapeWrapChecker.IsPageRelative(context.GetShape()))
        {
            ParagraphSpan frame = context.FindById(layoutEntity.GetSpaceBefore());
            ShapeWrapChecker.ParagraphBlock block = GetDocumentContext().CollectParagraphs(layoutEntity, frame, GetLayoutOptions().GetParagraphs());
            // Alignment is set before the block is checked for paragraphs, so it applies even when
            // the placeholder is used.
            layoutEntity.SetAlignment(block.clbo());
            if (block.clbn() == null)
            {
                context.AddItem(layoutEntity, GetPlaceholderParagraph());
                return;
            }

            foreach (Paragraph node in block.clbn())
            {
                context.AddItem(layoutEntity, node);
            }
        }
        else
        {
            context.AddItem(layoutEntity, GetPlaceholderParagraph());
        }
    }

    internal List<IParagraphFormat> FindShapeParagraphs(Paragraph paragraph, CellLayout2 floatingLayout, int endPos)
    {
        ParagraphLayoutBuilder2 builder = new ParagraphLayoutBuilder2(shapes, GetDocumentContext(), GetPlaceholderParagraph());
        return builder.BuildLines(paragraph, floatingLayout, endPos);
    }

    internal bool HasShapes()
    {
        return shapes.HasUnclippedShape();
    }

    internal LayoutContext9 GetPageSize()
    {
        return GetDocumentContext().GetLayoutContext();
    }

    internal void SetPageSize(LayoutContext9 value)
    {
        GetDocumentContext().SetLayoutContext(value);
    }

    internal double GetScale()
    {
        // Scale is stored as the checker's available width; both accessors read and write that one
        // value.
        return GetDocumentContext().GetAvailableWidth();
    }

    internal void SetScale(double value)
    {
        GetDocumentContext().SetAvailableWidth(value);
    }

    internal ParagraphWeights GetLayoutOptions()
    {
        return layoutOptions;
    }

    private void SetLayoutOptions(ParagraphWeights value)
    {
        layoutOptions = value;
    }

    internal ShapeWrapChecker GetDocumentContext()
    {
        return documentContext;
    }

    private void SetDocumentContext(ShapeWrapChecker value)
    {
        documentContext = value;
    }

    private Paragraph GetPlaceholderParagraph()
    {
        // Created on first use and reused, so every placeholder entry refers to the same Paragraph
        // instance.
        if (placeholderParagraph == null)
        {
            placeholderParagraph = new Paragraph(null);
        }

        return placeholderParagraph;
    }
}
