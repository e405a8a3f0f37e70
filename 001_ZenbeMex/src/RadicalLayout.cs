/*
 * Lays out a radical from three lines: a degree line, a base line that carries the drawn sign and
 * overline, and an argument line. OnMeasure measures the degree and argument first, because
 * DetermineDegreeHeightLevel needs the argument height to pick one of six font templates or to
 * fall back to a sign built from font metrics. The chosen level then drives the overlap and the
 * baseline. Only degree and argument children can be added.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Math;

internal sealed class RadicalLayout : LineItem
{
    private readonly LineItem mDegreeExpression;
    private readonly LineItem mArgumentExpression;
    private readonly LineItem mBaseExpression;
    private int mDegreeHeightLevel;

    internal RadicalLayout(DocumentContext6 typeface, OfficeMath officeMath)
    : base(typeface, officeMath)
    {
        mDegreeExpression = new LineItem(typeface, officeMath);
        mArgumentExpression = new LineItem(typeface, officeMath, false);
        mBaseExpression = new LineItem(typeface, officeMath);

        // These go through the base AddChild because the override below only routes Degree and
        // Argument children.
        base.AddChild(mDegreeExpression);
        base.AddChild(mBaseExpression);
        base.AddChild(mArgumentExpression);
    }

    internal override void AddChild(LineItem child)
    {
        // Routing uses the object type of the child's parent math node; the base line receives no
        // children here, only shapes.
        switch (child.GetMathNode().GetParentMath().GetObjectType())
        {
            case MathObjectType.Degree:
                mDegreeExpression.AddChild(child);
                break;
            case MathObjectType.Argument:
                mArgumentExpression.AddChild(child);
                break;
            default:
                throw new ArgumentException(StringTable.GetString(1247151751));
        }
    }

    protected override void OnLayout()
    {
        base.OnLayout();

        if (ShouldNudgeScripts() && !IsDisplayMode())
        {
            MathLayoutUtil.NormalizeBounds(this);
            // Example: a text height of 20 adds 2 units above the content.
            MathLayoutUtil.AddTopPadding(this, GetTextHeight() * 0.1f);
        }
    }

    internal override void OnMeasure()
    {
        mDegreeExpression.Measure();
        mArgumentExpression.Measure();

        DetermineDegreeHeightLevel();

        // The base is measured only after DetermineDegreeHeightLevel has put the sign shapes and
        // bounds on it.
        mBaseExpression.Measure();

        // The degree expression can be empty, in that case we don't need to arrange it.
        if (mDegreeExpression.GetBounds().Width > 0f)
            ArrangeDegreeExpression();

        base.OnMeasure();
    }

    /// <summary>
    /// Draws the radical sign from the font metrics when no math font is available.
    /// </summary>
    private void CreateRadicalShape()
    {
        FontMetrics metrics = GetFontCache().GetMetrics(GetFontName(), GetFont().GetSize(), FontStyle.Regular);
        char radicalChar = '\u221A';
        SizeF radicalSize = metrics.MeasureString(radicalChar.ToString());
        // Example: with an em height of 20 and an argument height of 30, the sign is 33 high and
        // the overline sits 1 unit from the top.
        float height = mArgumentExpression.GetHeight() + 0.15f * GetFontInfo().GetEmHeight();

        PointF overlineEnd = new PointF(mArgumentExpression.GetWidth() + radicalSize.Width + 0.01f * GetFontInfo().GetEmHeight(), 0.05f * GetFontInfo().GetEmHeight());
        PointF top = new PointF(radicalSize.Width - 0.085f * GetFontInfo().GetEmHeight(), 0.05f * GetFontInfo().GetEmHeight());
        PointF bottom = new PointF(radicalSize.Width - 0.085f * GetFontInfo().GetEmHeight(), height);
        PointF tickTop = new PointF(radicalSize.Width * 0.2f, height - metrics.GetAscent() + 0.025f * GetFontInfo().GetEmHeight());
        PointF tickStart = new PointF(0f, height - metrics.GetAscent() * 0.86f);

        Shape2 thinShape = new Shape2();
        thinShape.SetStroke(new StrokeStyle(new SolidBrush(GetColor()), GetLineWidth()));
        // Joint points are shifted by half a line width so the ends of adjacent strokes overlap;
        // the stroke from bottom to tickTop is drawn separately at 1.5 times that width.
        PathFigure overline = PathFigure.CreateLine(overlineEnd, new PointF(top.X - GetLineWidth() / 2f, top.Y));
        PathFigure longStroke = PathFigure.CreateLine(top, bottom);
        PathFigure thickStroke = PathFigure.CreateLine(bottom, new PointF(tickTop.X, tickTop.Y));
        PathFigure tick = PathFigure.CreateLine(new PointF(tickTop.X, tickTop.Y + GetLineWidth() / 2f), tickStart);
        thinShape.GetPath().GetFigures().Add(overline);
        thinShape.GetPath().GetFigures().Add(longStroke);
        thinShape.GetPath().GetFigures().Add(tick);

        Shape2 thickShape = new Shape2();
        thickShape.SetStroke(new StrokeStyle(new SolidBrush(GetColor()), GetLineWidth() * 1.5f));
        thickShape.GetPath().GetFigures().Add(thickStroke);

        mBaseExpression.GetShapes().Add(thinShape);
        mBaseExpression.GetShapes().Add(thickShape);

        RectangleF baseBounds = mBaseExpression.GetBounds();
        // The base covers only the width of the sign glyph; the overline extends past it over the
        // argument.
        mBaseExpression.SetBounds(new RectangleF(baseBounds.X, baseBounds.Y, radicalSize.Width, height));
        mBaseExpression.Baseline = mBaseExpression.GetHeight() - GetDescent();
        mBaseExpression.NeedsLayout = false;
    }

    /// <summary>
    /// Places a radical sign taken from the math font and adds the overline above the argument.
    /// </summary>
    private void ArrangeRadicalShape(Shape2 shape, float textHeight)
    {
        float offsetY = 0.06f * textHeight;
        float offsetX = 0.014f * textHeight;
        // The overline is shortened and the bounds narrowed more for the level 0 template.
        // Example: a text height of 31 gives a line width of 2, an offsetY of 1.86 and, at level
        // 0, an overlap of −1.86.
        float overlap = textHeight * (mDegreeHeightLevel == 0 ? -0.06f : -0.02f);
        float lineWidth = textHeight / 15.5f;

        RectangleF shapeBounds = GetRenderer().GetBounds(shape);
        float lineY = shapeBounds.Top + lineWidth / 2f;
        float lineEndX = shapeBounds.Right + mArgumentExpression.GetWidth() + overlap;
        PathFigure overline = PathFigure.CreateLine(new PointF(shapeBounds.Right, lineY), new PointF(lineEndX, lineY));

        Shape2 overlineShape = new Shape2();
        overlineShape.SetStroke(new StrokeStyle(new SolidBrush(GetColor()), lineWidth));
        overlineShape.GetPath().GetFigures().Add(overline);

        TransformMatrix transform = new TransformMatrix();
        // The sign and the overline share one translation that moves the sign's top-left corner to
        // (offsetX, offsetY), which keeps the overline on its top edge.
        transform.Translate(-shapeBounds.X + offsetX, -shapeBounds.Y + offsetY, MatrixOrder.Append);
        shape.SetTransform(transform);
        overlineShape.SetTransform(transform);

        mBaseExpression.Baseline = CalculateBaseline(shapeBounds.Height, offsetY);
        mBaseExpression.SetBounds(new RectangleF(0f, 0f, shapeBounds.Width + overlap + offsetX, shapeBounds.Height + offsetY));
        mBaseExpression.GetShapes().Add(shape);
        mBaseExpression.GetShapes().Add(overlineShape);
        mBaseExpression.NeedsLayout = false;
    }

    private float CalculateBaseline(float shapeHeight, float offsetY)
    {
        // Example: text height 20, axis height 5, and an argument 10 high with baseline 8, at
        // level 0 with no scripts, give threshold 12, ascent excess 1, descent excess 0 and factor
        // 1, so a 24-high sign with offsetY 1.2 yields 12 + 1.2 + 1 = 14.2.
        float threshold = 0.6f * GetTextHeight();
        float aboveAxis = threshold - GetAxisHeight();
        float ascentExcess = Math.Max(mArgumentExpression.Baseline - aboveAxis, 0f);
        float descentExcess = Math.Max(mArgumentExpression.GetHeight() - mArgumentExpression.Baseline - GetAxisHeight(), 0f);
        float factor = mDegreeHeightLevel == 0 && mArgumentExpression.GetHeight() < threshold ? 1f : 0.5f;
        float scriptShift = GetTextHeight() * (HasSubscript() || HasSuperscript() ? 0.15f : 0f);
        return shapeHeight / 2f + offsetY + factor * ascentExcess - factor * descentExcess - scriptShift;
    }

    private void DetermineDegreeHeightLevel()
    {
        if (!HasMathFont())
        {
            mDegreeHeightLevel = 6;
            CreateRadicalShape();
            return;
        }

        RadicalTemplates templates = TemplateProvider.GetRadicalTemplates();
        for (int level = 0; level < 6; level++)
        {
            // Pick the smallest radical sign of the font that is taller than the argument.
            Shape2 shape = MathLayoutUtil.CreateRadicalShape(templates[level], GetMathFont(), GetTextHeight(), GetColor());
            // Heights are compared in twentieths. Text height 20 with factor 4.65 reserves 93/20 =
            // 4.65, so a 30-high sign admits arguments shorter than (600 − 93)/20 = 25.35.
            double shapeHeight = Math.Ceiling(GetRenderer().GetBounds(shape).Height * 20d);
            // Reduced-size and script radicals reserve less of the sign height (2.9 against 4.65).
            double factor = IsReducedSize() || MathLayoutUtil.IsInScript(this) ? 2.9 : 4.65;
            float maxArgumentHeight = (float)((shapeHeight - Math.Ceiling(GetTextHeight() * factor)) / 20d);

            if (mArgumentExpression.GetHeight() < maxArgumentHeight)
            {
                mDegreeHeightLevel = level;
                ArrangeRadicalShape(shape, GetTextHeight());
                return;
            }

            // When the argument is taller than even the level 5 template admits, the metric-drawn
            // sign is used at level 6.
            if (level == 5 && mArgumentExpression.GetHeight() > maxArgumentHeight)
            {
                mDegreeHeightLevel = 6;
                CreateRadicalShape();
            }
        }
    }

    private void ArrangeDegreeExpression()
    {
        RectangleF degreeBounds = mDegreeExpression.GetBounds();
        // Half the font size is trimmed from the degree width; for example, size 12 turns a width
        // of 10 into 4. The baseline is then set to the bottom edge.
        float width = degreeBounds.Width - GetFont().GetSize() / 2f;
        mDegreeExpression.SetBounds(new RectangleF(degreeBounds.X, degreeBounds.Y, width, degreeBounds.Height));
        mDegreeExpression.Baseline = mDegreeExpression.GetBounds().Height;
        mDegreeExpression.MoveBy(GetOffset(0.5f));
    }

    internal override bool IsCollapsible
    {
        get { return false; }
    }

    private float GetLineWidth()
    {
        // The same width that the math-font path uses for its overline.
        return GetTextHeight() / 15.5f;
    }
}
