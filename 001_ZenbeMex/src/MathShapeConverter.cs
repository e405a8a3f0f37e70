/*
 * During a document-save visit, each OfficeMath node is swapped for an inline Shape that draws its
 * laid-out formula, and ReplaceAllMathWithShapes later undoes the swap. TryConvertMath builds and
 * inserts the shape, detaches the math and records the pair in both maps. It then sends the
 * visitor into the shape and reports a formatting-loss warning to the document's callback, if one
 * is set. The two maps are the only state the methods share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Tables;

internal class MathShapeConverter
{
    private readonly Document document;
    private readonly SaveFormat saveFormat;
    private readonly Dictionary<OfficeMath, Shape> mathToShape;
    private readonly Dictionary<ShapeBase, OfficeMath> shapeToMath;

    internal MathShapeConverter(Document document, SaveFormat saveFormat)
    {
        this.document = document;
        this.saveFormat = saveFormat;
        mathToShape = new Dictionary<OfficeMath, Shape>();
        shapeToMath = new Dictionary<ShapeBase, OfficeMath>();
    }

    /// <summary>
    /// After a conversion, SkipThisNode stops the visitor from descending into the detached math,
    /// because the shape was already visited inside TryConvertMath.
    /// </summary>
    internal virtual VisitorAction VisitOfficeMathStart(OfficeMath math, DocumentSaveVisitor visitor)
    {
        if (!TryConvertMath(math, visitor))
        {
            return VisitorAction.Continue;
        }
        return VisitorAction.SkipThisNode;
    }

    internal virtual VisitorAction VisitOfficeMathEnd(OfficeMath math, DocumentSaveVisitor visitor)
    {
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Reinserts each math next to its shape and then removes the shape. The maps keep their
    /// entries afterwards.
    /// </summary>
    internal void ReplaceAllMathWithShapes()
    {
        foreach (KeyValuePair<OfficeMath, Shape> pair in mathToShape)
        {
            Shape shape = pair.Value;
            OfficeMath math = pair.Key;
            RestoreOfficeMath(math, shape);
            shape.Remove();
        }
    }

    protected virtual void RestoreOfficeMath(OfficeMath math, Shape shape)
    {
        math.fgyy(document);
        NodeUtils.InsertIntoAncestor(math, shape);
    }

    protected virtual bool TryConvertMath(OfficeMath math, DocumentSaveVisitor visitor)
    {
        // Math inside a glossary document is left alone and is visited normally.
        if (math.Document.NodeType == NodeType.GlossaryDocument)
        {
            return false;
        }
        Shape shape = CreateShapeForMath(math);
        // CreateShapeForMath has already placed the shape at the math's position, so the math can
        // be removed now. Add throws ArgumentException if the same math is converted twice.
        math.Remove();
        mathToShape.Add(math, shape);
        shapeToMath.Add(shape, math);
        OnMathConverted(math, shape);
        shape.Accept(visitor);
        Warn(WarningType.MinorFormattingLoss, WarningSource.OfficeMath, string.Format(StringTable2.Lookup(-2076693527), FileFormatUtil.ffpm(saveFormat)));
        return true;
    }

    protected virtual void OnMathConverted(OfficeMath math, Shape shape)
    {
    }

    protected Shape CreateShapeForMath(OfficeMath math)
    {
        MathLayoutBuilder builder = new MathLayoutBuilder();
        LayoutItem2 layout = builder.exlf(math);
        ShapeGroup group = new ShapeGroup(null);
        group.bcgj(new TransformMatrix());
        group.bcgj().elfp(0f, 0.5f, System.Drawing.Drawing2D.MatrixOrder.Append);
        group.ahsr((Drawable)layout.dgyi());
        // Half of the layout's cfvx() minus fkey; for example, 20 and 4 give 6. That value becomes
        // the font position, or, for a rotated shape, the size of a Ceiling(|offset|) shift.
        float baselineOffset = layout.dgyp().cfvx() / 2f - layout.fkey;
        Cell cell = math.ParentParagraph.fhet();
        RectangleF bounds = layout.dgzr();
        double width = bounds.Width;
        bounds = layout.dgzr();
        double height = bounds.Height + 1f;
        Shape shape = Shape.fefk((Document)math.Document, (Drawable)group, width, height);
        // Only web formats, for math in a cell whose text runs vertically or downward, get the
        // shape turned 90 degrees. Every other case keeps the baseline offset as the font
        // position.
        if (IsWebFormat() && cell != null && cell.fisv() != null && (cell.fisv().agvu() == TextOrientation.VerticalFarEast || cell.fisv().agvu() == TextOrientation.VerticalRotatedFarEast || cell.fisv().agvu() == TextOrientation.Downward))
        {
            shape.Rotation = 90d;
            // Example: fenx() of 50 with an offset of -6.4 gives feof(43).
            shape.feof(shape.fenx() - (int)System.Math.Ceiling(System.Math.Abs(baselineOffset)));
        }
        else
        {
            shape.Font.Position = baselineOffset;
        }
        shape.WrapType = WrapType.Inline;
        NodeUtils.InsertIntoAncestor(shape, math);
        return shape;
    }

    private void Warn(WarningType type, WarningSource source, string description)
    {
        IWarningCallback callback = document.WarningCallback;
        if (callback != null)
        {
            callback.Warning(new WarningInfo(type, source, description));
        }
    }

    internal IDictionary<OfficeMath, Shape> GetMathToShapeMap()
    {
        return mathToShape;
    }

    internal IDictionary<ShapeBase, OfficeMath> GetShapeToMathMap()
    {
        return shapeToMath;
    }

    private bool IsWebFormat()
    {
        // Html, Mhtml, Epub, Azw3 and Chm count as web formats for the rotation rule.
        return saveFormat switch
        {
            SaveFormat.Html or SaveFormat.Mhtml or SaveFormat.Epub or SaveFormat.Azw3 or SaveFormat.Chm => true,
            _ => false,
        };
    }
}
