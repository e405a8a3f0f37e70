/*
 * Lays out a block of CAD text run by run and turns each run into geometry. A pen location stored
 * on the style is advanced across and down the lines as runs are processed. Each run is emitted
 * either as outline points or paths appended to a caller-owned list, or as renderable nodes:
 * background, glyph fill, underline, overline and frame. Stacked upper/lower text, line breaks and
 * tab runs move the same pen location. The builder is driven in two passes on one instance: a
 * measuring pass (determineTextSize true) stores run widths and records line-end positions in
 * extentsForLines, and a later drawing pass reads those entries back in the same order to align
 * each line. Fonts and transform matrices are memoised on the renderer's bounds object when it is
 * present.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Renderer for text objects in Cad format
/// </summary>
internal sealed class TextBlockBuilder
{
    /// <summary>
    /// Receives outline points when the builder only collects extents; it stays null on instances
    /// made with the filled-contour constructor.
    /// </summary>
    readonly List<Vector3D2> contour;
    /// <summary>
    /// Receives closed outline paths when useFilledContour is passed as true; it stays null on
    /// instances made with the point-contour constructor.
    /// </summary>
    readonly List<Vector3D2[]> filledContour;
    /// <summary>
    /// When true, runs produce outlines instead of drawable nodes, and every run colour resolves to
    /// black.
    /// </summary>
    readonly bool useExtentsOnly;
    /// <summary>
    /// FIFO queue of line-end X positions. The measuring pass appends one entry at each forced
    /// wrap, each explicit line break and the end of the block. GetEpsilonFactorForText removes
    /// them from the front during the drawing pass, so both passes must see the same line
    /// structure.
    /// </summary>
    List<double> extentsForLines = new List<double>();

    /// <summary>
    /// The list passed here is the caller's own instance and outlines are appended to it directly.
    /// With this constructor filledContour is null, so BuildTextEntities must be called with
    /// useFilledContour false.
    /// </summary>
    public TextBlockBuilder(bool useExtentsOnly, ref List<Vector3D2> contour)
    {
        this.useExtentsOnly = useExtentsOnly;
        this.contour = contour;
    }

    /// <summary>
    /// The list passed here is the caller's own instance and paths are appended to it directly.
    /// With this constructor contour is null, so useFilledContour must be true whenever outlines
    /// are collected.
    /// </summary>
    public TextBlockBuilder(bool useExtentsOnly, ref List<Vector3D2[]> filledContour)
    {
        this.useExtentsOnly = useExtentsOnly;
        this.filledContour = filledContour;
    }

    /// <summary>
    /// Walks style.GetSegments() in order and mutates style location and rotation as it goes. In
    /// the measuring pass it also writes Spacing, Threshold and IsReadOnly onto the runs, which the
    /// drawing pass then reads. Returns a node holding every drawable produced; in outline-only
    /// mode it holds only outline path nodes.
    /// </summary>
    public NodeBase5 BuildTextEntities(CadRenderer renderer, TransformEntry transformEntry, TextStyle4 style, bool determineTextSize, Matrix4 basicTransformMatrix, bool useFilledContour)
    {
        var resultList = new VisitableNode2();
        // Drops the first baseline by the style width minus the tallest run on the first line.
        // Example: style width 2.5 and a tallest first-line run of 3.5 give Y += -1.0.
        style.GetLocation().Y += style.GetWidth() - MaxRunHeight(style.GetSegments());
        // Default tab stops fall at multiples of four times the style width.
        var tabWidth = style.GetWidth() * 4f;
        var firstElement = true;
        // Starts from the style flag and is recomputed only for smooth runs. It controls whether
        // an overflowing run is allowed to wrap.
        var fitsLine = style.GetIsEnabled();

        for (var i = 0; i < style.GetSegments().Count; i++)
        {
            var previousParameter = i > 0 ? style.GetSegments()[i - 1] : null;
            var currentParameter = style.GetSegments()[i];

            // Non-zero only in the drawing pass for the first run of a line. It dequeues that
            // line's recorded extent and shifts X for alignment. In the measuring pass it returns
            // 0 and the queue is untouched.
            var lengthScale = GetEpsilonFactorForText(style.GetAttachment(), determineTextSize, firstElement, style, currentParameter);
            style.GetLocation().X -= lengthScale;

            if (firstElement)
            {
                // The first run of every line adds its OffsetY as a line indent.
                style.GetLocation().X += currentParameter.GetOffsetY();
                firstElement = false;
            }

            if (!currentParameter.GetIsCached())
            {
                // Cached (tab) runs skip OffsetX here because their tab-stop calculation below
                // already accounts for it.
                style.GetLocation().X += currentParameter.GetOffsetX();
            }

            // The resolved colour replaces the owner colour, but the original scale is kept for
            // this run's path.
            var currentColor = ResolveRunColor(renderer, transformEntry.GetOwner(), style, currentParameter, useExtentsOnly);
            var currentTransformEntry = new TransformEntry(currentColor, transformEntry.GetScale());

            // An empty tag skips glyph work only; the stacking, line-break and tab handling below
            // still run for this run.
            if (!string.IsNullOrEmpty(currentParameter.GetTag()))
            {
                var font = GetTextFont(renderer, currentParameter, renderer.GetEldeTix().DefaultFont);
                var currentTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), 0f, 0f);
                // A supplied base matrix is applied in front of the run matrix.
                currentTransformMatrix = (basicTransformMatrix == null) ? currentTransformMatrix : (basicTransformMatrix * currentTransformMatrix);
                var layout = font.GetFont();
                // Leading bearing of the first glyph, in drawing units and clamped at zero. It is
                // subtracted from the run width so extents start at visible ink. It is skipped
                // when the style flag is set.
                var left = currentParameter.GetTag().Length > 0 && !style.GetIsEnabled()
                    ? Math.Max(layout.ScaleValue(layout.GetWidthMap().GetMetrics(currentParameter.GetTag()[0]).GetLeftBearing(), font.GetSize()), 0f)
                    : 0f;

                if (determineTextSize)
                {
                    // Spacing holds the full advance including trailing characters. Threshold
                    // drops the trailing whitespace when the tag ends with the resource string.
                    // Both are in units of run height, which is why later uses multiply by
                    // GetHeight().
                    currentParameter.SetSpacing(TextGeometryHelper.ComputeTextWidth(renderer, font, font, currentParameter.GetTag(), currentParameter.GetWidth(), true));
                    currentParameter.SetThreshold(currentParameter.GetTag().EndsWith(ResourceStrings2.GetString(-923334665))
                        ? TextGeometryHelper.ComputeTextWidth(renderer, font, font, currentParameter.GetTag().TrimEnd(), currentParameter.GetWidth(), true)
                        : currentParameter.GetSpacing());
                }

                // Visible width of the run in drawing units.
                float extentsWidth = currentParameter.GetThreshold() * currentParameter.GetHeight() - left;
                // Room left on the line: the bounding width minus the current X, corrected by the
                // alignment shift already applied.
                double extentsWidthDif = style.GetSpacing() - style.GetLocation().X - lengthScale;
                // A ratio above 1.03 means the run overflows the room by more than 3 percent.
                // Example: width 10.5 in room 10 gives 1.05 and counts as overflow; width 10.2
                // gives 1.02 and still fits.
                double extentsWidthDifDividedByHeration = Math.Round(extentsWidth / extentsWidthDif, 2);

                if (currentParameter.GetIsSmooth() && !style.GetIsEnabled())
                {
                    var width = Math.Round((TextGeometryHelper.ComputeTextWidth(renderer, font, font, currentParameter.GetDescription().TrimEnd(), currentParameter.GetWidth(), true) * currentParameter.GetHeight() - left) / extentsWidthDif, 2);
                    // A smooth run fits when the room is effectively zero, or when its trimmed
                    // description takes under 1.03 of a positive room.
                    fitsLine = Math.Abs(extentsWidthDif) < 0.0001f || (width < 1.03 && extentsWidthDif > 0);
                }

                // A read-only run always starts a new line. Any other run wraps only when it does
                // not fit, has non-zero room that it overflows (or negative room), and directly
                // follows a transparent or tab run.
                if (currentParameter.GetIsReadOnly() || !fitsLine && Math.Abs(extentsWidthDif) >= 0.0001f && (extentsWidthDifDividedByHeration > 1.03 || extentsWidthDif < 0) && previousParameter != null &&
                    (previousParameter.GetIsTransparent() || previousParameter.GetIsCached()))
                {
                    if (determineTextSize)
                    {
                        // Records the line-end X minus the width of the resource string at run
                        // height, for use in the drawing pass.
                        extentsForLines.Add(style.GetLocation().X - TextGeometryHelper.ComputeTextWidth(renderer, font, font, ResourceStrings2.GetString(-923334665), currentParameter.GetWidth(), true) * currentParameter.GetHeight());
                    }

                    // The new line restarts at the right extent stored on the nearest earlier
                    // smooth run, or at 0 when there is none.
                    style.GetLocation().X = GetCurrentTextExtentRightX(style, i);

                    // In the measuring pass a run wrapped only by overflow is not yet read-only,
                    // so nothing is dequeued. Marking it read-only below makes the drawing pass
                    // take the forced branch and consume the matching extent entry.
                    style.GetLocation().X -= GetEpsilonFactorForText(style.GetAttachment(), determineTextSize, currentParameter.GetIsReadOnly(), style, currentParameter);

                    currentParameter.SetIsReadOnly(true);

                    // Line advance uses this run's width and the next run's width; the index is
                    // clamped so the last run compares with itself. The result is negative and
                    // moves Y down.
                    style.SetRotation(ComputeLineAdvance(style, currentParameter.GetWidth(), style.GetSegments()[Math.Min(i + 1, style.GetSegments().Count - 1)].GetWidth()));
                    style.GetLocation().Y += style.GetRotation();

                    // The matrix is rebuilt because location changed after the wrap.
                    currentTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), 0f, 0f);
                }

                // Outline geometry is produced only in the drawing pass; the measuring pass emits
                // nothing for this run.
                if (useExtentsOnly)
                {
                    if (determineTextSize == false)
                    {
                        var outlinePath = new PathContext();
                        outlinePath.SetSource(EntityFlags3.TextOutline);
                        outlinePath.SetTarget(renderer.GetTransform() * currentTransformMatrix);
                        outlinePath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);

                        if (useFilledContour)
                        {
                            filledContour.AddRange(TextGeometryHelper.GetTextOutlinePaths(renderer, font.GetFont(), currentParameter.GetTag(), currentParameter.GetWidth(), currentTransformMatrix, !style.GetIsBold() && !style.GetIsEnabled()));
                        }
                        else
                        {
                            contour.AddRange(TextGeometryHelper.GetTextOutlinePoints((CadPageRenderer)renderer, font.GetFont(), currentParameter.GetTag(), currentParameter.GetWidth(), currentTransformMatrix, !style.GetIsBold() && !style.GetIsEnabled(), true, outlinePath));
                            // Only the point-contour branch adds its outline path node to the
                            // result; filled paths go only into the caller's list.
                            resultList.AddChild(outlinePath);
                        }
                    }
                }
                else
                {
                    // The background is sized from run width and visible extent. It may be null
                    // when the style has no background fill.
                    resultList.AddChild(CreateBackground(style, renderer, currentParameter.GetWidth(), extentsWidth, renderer.GetTransform() * currentTransformMatrix));

                    var textPath = new PathContext();
                    textPath.SetSource(EntityFlags3.TextFill);
                    textPath.SetTarget(renderer.GetTransform() * currentTransformMatrix);
                    textPath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);

                    if (currentParameter.GetIsVisible())
                    {
                        // The scan stops at the first non-CJK character. Only a tag made entirely
                        // of CJK characters extends the matrix with a 90-degree Z rotation and the
                        // width-based Scaling term.
                        var allCjk = true;
                        var text = currentParameter.GetTag();
                        for (var charIndex = 0; charIndex < text.Length; charIndex++)
                        {
                            if (!TextHelpers2.IsCjkChar(text[charIndex]))
                            {
                                allCjk = false;
                                break;
                            }
                        }

                        if (allCjk)
                        {
                            currentTransformMatrix = currentTransformMatrix * Matrix4.RotationZ(90d) * Matrix4.Scaling(0d, -currentParameter.GetWidth(), 0d);
                        }
                    }

                    resultList.AddChild(TextGeometryHelper.CreateTextPath((CadPageRenderer)renderer, currentTransformEntry, font.GetFont(), currentParameter.GetTag(), currentParameter.GetWidth(), currentTransformMatrix, !style.GetIsBold() && !style.GetIsEnabled(), true, textPath));

                    // At a line end (last run, next run read-only, or whitespace-only tag) the
                    // underline uses Threshold, so trailing whitespace is not underlined. Mid-line
                    // runs use the full Spacing.
                    var descentCalculationRequired = i == style.GetSegments().Count - 1 || i < style.GetSegments().Count - 1 && style.GetSegments()[i + 1].GetIsReadOnly() || currentParameter.GetTag().Trim().Length == 0;
                    double lineLength = descentCalculationRequired ? currentParameter.GetThreshold() : currentParameter.GetSpacing();
                    // Indexing is valid because this block runs only for non-empty tags.
                    char? firstChar = !style.GetIsEnabled() ? currentParameter.GetTag()[0] : (char?)null;

                    // CreateUnderline returns null unless the font carries the underline style.
                    resultList.AddChild(CreateUnderline(renderer, font, currentTransformMatrix, currentColor, lineLength, firstChar, false));

                    if (currentParameter.GetIsEnabled())
                    {
                        // Overline is forced regardless of font style and raised by width times
                        // 1.665 / 2. Example: width 2 gives 1.665.
                        var transformMatrixForOverline = currentTransformMatrix * Matrix4.Scaling(0d, currentParameter.GetWidth() * 1.665f / 2f, 0d);
                        resultList.AddChild(CreateUnderline(renderer, font, transformMatrixForOverline, currentColor, lineLength, firstChar, true));
                    }

                    if (style.GetIsBold())
                    {
                        // The frame uses the style material when set, otherwise the run colour.
                        resultList.AddChildren(CreateFrameLines(renderer, font, currentTransformMatrix, currentParameter, style.GetMaterial() ?? currentColor).ToArray());
                    }
                }

                // Advances X by the run's full width, except for a whitespace-only final run,
                // which adds nothing.
                if (i != style.GetSegments().Count - 1
                    || currentParameter.GetTag().Trim().Length != 0)
                    style.GetLocation().X += currentParameter.GetSpacing() * currentParameter.GetHeight();
            }

            // Stacked text has an upper and a lower part. Only '/', '^' and '#' are laid out; any
            // other stack type draws nothing and does not advance X.
            if (currentParameter.GetSource() != null)
            {
                var stackFont = GetTextFont(renderer, currentParameter, renderer.GetEldeTix().DefaultFont);
                var upperText = currentParameter.GetSource().GetUpper().Trim();
                var lowerText = currentParameter.GetSource().GetLower().Trim();
                // Vertical placements of the stacked parts are fixed fractions of this measured
                // height.
                var ascender = stackFont.MeasureSize(ResourceStrings2.GetString(-923334665)).GetHeight();
                var upperTextWidth = TextGeometryHelper.ComputeTextWidth(renderer, stackFont, stackFont, upperText, currentParameter.GetWidth(), true) * currentParameter.GetHeight();
                var lowerTextWidth = TextGeometryHelper.ComputeTextWidth(renderer, stackFont, stackFont, lowerText, currentParameter.GetWidth(), true) * currentParameter.GetHeight();
                // Half the width of the resource string, used as side padding around stacks.
                var spaceWidth = TextGeometryHelper.ComputeTextWidth(renderer, stackFont, stackFont, ResourceStrings2.GetString(-923334665), currentParameter.GetWidth(), true) * currentParameter.GetHeight() * 0.5f;
                var stackingType = currentParameter.GetSource().GetStackType();

                if (stackingType == '/' || stackingType == '^')
                {
                    // Both parts are centred in the wider one. Example: upper 4, lower 6 and pad
                    // 0.5 give an upper offset of (6-4)/2+0.5 = 1.5 and a lower offset of 0.5.
                    var stackWidth = Math.Max(upperTextWidth, lowerTextWidth);

                    // The upper part is raised by 0.44 of the ascender; the lower part below is
                    // dropped by 0.38.
                    var upperTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), (stackWidth - upperTextWidth) / 2f + spaceWidth, ascender * 0.44f);
                    if (useExtentsOnly)
                    {
                        if (determineTextSize == false)
                        {
                            var outlinePath = new PathContext();
                            outlinePath.SetSource(EntityFlags3.TextOutline);
                            outlinePath.SetTarget(renderer.GetTransform() * upperTransformMatrix);
                            outlinePath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);

                            if (useFilledContour)
                            {
                                filledContour.AddRange(TextGeometryHelper.GetTextOutlinePaths(renderer, stackFont.GetFont(), upperText, currentParameter.GetWidth(), upperTransformMatrix, true));
                            }
                            else
                            {
                                contour.AddRange(TextGeometryHelper.GetTextOutlinePoints((CadPageRenderer)renderer, stackFont.GetFont(), upperText, currentParameter.GetWidth(), upperTransformMatrix, true, true, outlinePath));
                            }
                        }
                    }
                    else
                    {
                        resultList.AddChild(CreateBackground(style, renderer, currentParameter.GetWidth(), stackWidth, renderer.GetTransform() * upperTransformMatrix));

                        var textPath = new PathContext();
                        textPath.SetSource(EntityFlags3.TextFill);
                        textPath.SetTarget(renderer.GetTransform() * upperTransformMatrix);
                        textPath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);
                        resultList.AddChild(TextGeometryHelper.CreateTextPath((CadPageRenderer)renderer, currentTransformEntry, stackFont.GetFont(), upperText, currentParameter.GetWidth(), upperTransformMatrix, true, true, textPath));
                    }

                    var lowerTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), (stackWidth - lowerTextWidth) / 2f + spaceWidth, -ascender * 0.38f);
                    if (useExtentsOnly)
                    {
                        if (determineTextSize == false)
                        {
                            var outlinePath = new PathContext();
                            outlinePath.SetSource(EntityFlags3.TextOutline);
                            outlinePath.SetTarget(renderer.GetTransform() * lowerTransformMatrix);
                            outlinePath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);

                            if (useFilledContour)
                            {
                                filledContour.AddRange(TextGeometryHelper.GetTextOutlinePaths(renderer, stackFont.GetFont(), lowerText, currentParameter.GetWidth(), lowerTransformMatrix, true));
                            }
                            else
                            {
                                contour.AddRange(TextGeometryHelper.GetTextOutlinePoints((CadPageRenderer)renderer, stackFont.GetFont(), lowerText, currentParameter.GetWidth(), lowerTransformMatrix, true, true, outlinePath));
                            }
                        }
                    }
                    else
                    {
                        resultList.AddChild(CreateBackground(style, renderer, currentParameter.GetWidth(), stackWidth, renderer.GetTransform() * lowerTransformMatrix));

                        var textPath = new PathContext();
                        textPath.SetSource(EntityFlags3.TextFill);
                        textPath.SetTarget(renderer.GetTransform() * lowerTransformMatrix);
                        textPath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);
                        resultList.AddChild(TextGeometryHelper.CreateTextPath((CadPageRenderer)renderer, currentTransformEntry, stackFont.GetFont(), lowerText, currentParameter.GetWidth(), lowerTransformMatrix, true, true, textPath));

                        // Only '/' gets a bar; '^' stacks the two parts without one. The bar
                        // starts at 1.5 pads and is forced even when the font has no underline
                        // style.
                        if (stackingType == '/')
                        {
                            var fractionLineMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), spaceWidth * 1.5f, ascender * 0.44f);
                            resultList.AddChild(CreateUnderline(renderer, stackFont, fractionLineMatrix, currentColor, stackWidth, upperText.Length > 0 ? upperText[0] : (char?)null, true));
                        }
                    }

                    // Advances past the stack plus 1.5 pads of padding.
                    style.GetLocation().X += stackWidth + spaceWidth * 1.5f;
                }
                else if (stackingType == '#')
                {
                    // The '#' form places the lower part to the right of the upper one, separated
                    // by one pad.
                    var lowerTextOffsetX = upperTextWidth + spaceWidth;

                    // Upper part at one pad, raised 0.4 ascender; the lower part below drops 0.2
                    // ascender.
                    var upperTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), spaceWidth, ascender * 0.4f);
                    if (useExtentsOnly)
                    {
                        if (determineTextSize == false)
                        {
                            var outlinePath = new PathContext();
                            outlinePath.SetSource(EntityFlags3.TextOutline);
                            outlinePath.SetTarget(renderer.GetTransform() * upperTransformMatrix);
                            outlinePath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);

                            if (useFilledContour)
                            {
                                filledContour.AddRange(TextGeometryHelper.GetTextOutlinePaths(renderer, stackFont.GetFont(), upperText, currentParameter.GetWidth(), upperTransformMatrix, true));
                            }
                            else
                            {
                                contour.AddRange(TextGeometryHelper.GetTextOutlinePoints((CadPageRenderer)renderer, stackFont.GetFont(), upperText, currentParameter.GetWidth(), upperTransformMatrix, true, true, outlinePath));
                            }
                        }
                    }
                    else
                    {
                        resultList.AddChild(CreateBackground(style, renderer, currentParameter.GetWidth(), upperTextWidth, renderer.GetTransform() * upperTransformMatrix));
                        var upperPath = new PathContext();
                        upperPath.SetSource(EntityFlags3.TextFill);
                        upperPath.SetTarget(renderer.GetTransform() * upperTransformMatrix);
                        upperPath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);
                        resultList.AddChild(TextGeometryHelper.CreateTextPath((CadPageRenderer)renderer, currentTransformEntry, stackFont.GetFont(), upperText, currentParameter.GetWidth(), upperTransformMatrix, true, true, upperPath));
                    }

                    var lowerTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), lowerTextOffsetX, -ascender * 0.2f);
                    if (useExtentsOnly)
                    {
                        if (determineTextSize == false)
                        {
                            var outlinePath = new PathContext();
                            outlinePath.SetSource(EntityFlags3.TextOutline);
                            outlinePath.SetTarget(renderer.GetTransform() * lowerTransformMatrix);
                            outlinePath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);

                            if (useFilledContour)
                            {
                                filledContour.AddRange(TextGeometryHelper.GetTextOutlinePaths(renderer, stackFont.GetFont(), lowerText, currentParameter.GetWidth(), lowerTransformMatrix, true));
                            }
                            else
                            {
                                contour.AddRange(TextGeometryHelper.GetTextOutlinePoints((CadPageRenderer)renderer, stackFont.GetFont(), lowerText, currentParameter.GetWidth(), lowerTransformMatrix, true, true, outlinePath));
                            }
                        }
                    }
                    else
                    {
                        resultList.AddChild(CreateBackground(style, renderer, currentParameter.GetWidth(), lowerTextWidth, renderer.GetTransform() * lowerTransformMatrix));
                        var lowerPath = new PathContext();
                        lowerPath.SetSource(EntityFlags3.TextFill);
                        lowerPath.SetTarget(renderer.GetTransform() * lowerTransformMatrix);
                        lowerPath.SetSmoothing(renderer.GetUseAntialiasing() || renderer.Extrusion == ExtrusionMode.Smooth);
                        resultList.AddChild(TextGeometryHelper.CreateTextPath((CadPageRenderer)renderer, currentTransformEntry, stackFont.GetFont(), lowerText, currentParameter.GetWidth(), lowerTransformMatrix, true, true, lowerPath));
                    }

                    // A one-character upper part moves the slash start right by a quarter of the
                    // resource-string width.
                    var singleCharShift = upperText.Length == 1 ? spaceWidth / 2f : 0f;
                    var slashTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), 0f, 0f);
                    if (!useExtentsOnly)
                    {
                        // The slash runs from just below the end of the upper part up to 0.95
                        // ascender at the start of the lower part. It is drawn only in drawing
                        // mode.
                        resultList.AddChild(CreateLine(
                            renderer,
                            stackFont,
                            slashTransformMatrix,
                            currentColor,
                            new Point3D(upperTextWidth - spaceWidth + singleCharShift, -ascender * 0.07f, 0d, 1d),
                            new Point3D(lowerTextOffsetX + spaceWidth, ascender * 0.95f, 0d, 1d)));
                    }

                    // Advances by both parts' widths plus 1.5 pads.
                    style.GetLocation().X += upperTextWidth + lowerTextWidth + spaceWidth * 1.5f;
                }
            }

            // A dirty run ends its line. The measuring pass records the line end, Y moves down by
            // the computed advance, X returns to 0 and the next run is treated as the first of a
            // new line.
            if (currentParameter.GetIsDirty())
            {
                if (determineTextSize)
                {
                    extentsForLines.Add(style.GetLocation().X);
                }

                style.SetRotation(ComputeLineAdvance(style, currentParameter.GetWidth(), style.GetSegments()[Math.Min(i + 1, style.GetSegments().Count - 1)].GetWidth()));
                style.GetLocation().Y += style.GetRotation();

                style.GetLocation().X = 0d;

                firstElement = true;
            }

            // Cached runs act as tabs and move X to the next stop.
            if (currentParameter.GetIsCached())
            {
                var tabFont = GetTextFont(renderer, currentParameter, renderer.GetEldeTix().DefaultFont);
                var tabTransformMatrix = ComputeTransform(renderer, style, currentParameter.GetHeight(), currentParameter.GetMaxValue(), 0f, 0f);
                tabTransformMatrix = (basicTransformMatrix == null) ? tabTransformMatrix : (basicTransformMatrix * tabTransformMatrix);

                double tabAdvance;
                if (currentParameter.GetOpacity() == 0f)
                {
                    // Advances to the next multiple of tabWidth and never by zero. Example:
                    // tabWidth 10 at X 23 advances 7; at X 30 it advances a full 10.
                    tabAdvance = tabWidth - style.GetLocation().X % tabWidth;
                }
                else
                {
                    // The explicit stop is Opacity minus OffsetX, or Opacity itself when that
                    // difference is zero. Example: Opacity 12 with OffsetX 2 gives a stop at 10.
                    var tabStop = currentParameter.GetOpacity() - currentParameter.GetOffsetX() == 0f
                        ? currentParameter.GetOpacity()
                        : currentParameter.GetOpacity() - currentParameter.GetOffsetX();
                    // Already past the stop gives an advance of 0, so X never moves backwards.
                    tabAdvance = Math.Max(style.GetLocation().X, tabStop) - style.GetLocation().X;
                }

                // The tab gap is underlined only when the font has the underline style.
                resultList.AddChild(CreateUnderline(renderer, tabFont, tabTransformMatrix, currentColor, tabAdvance, ResourceStrings2.GetString(-923334665)[0], false));
                style.GetLocation().X += tabAdvance;

                if (currentParameter.GetOpacity() != 0f && currentParameter.GetOffsetY() != 0f && currentParameter.GetOffsetX() != 0f)
                {
                    // Stores the tab end on the next smooth run, where GetCurrentTextExtentRightX
                    // reads it as the restart X after a wrap.
                    UpdateExtentRightX(style, i, style.GetLocation().X);
                }

                if (i == style.GetSegments().Count - 1)
                {
                    // A tab as the last run leaves rotation at the negative run width, matching
                    // what the measuring pass sets at the end.
                    style.SetRotation(-currentParameter.GetWidth());
                }

                // A non-zero OffsetX combines both offsets; a negative result is applied together
                // with OffsetX, otherwise only OffsetY is added.
                var indent = Math.Abs(currentParameter.GetOffsetX()) > 0.0001f ? currentParameter.GetOffsetY() + currentParameter.GetOffsetX() : 0f;
                if (Math.Abs(currentParameter.GetOffsetX()) > 0.0001f && indent < 0f)
                {
                    style.GetLocation().X += indent + currentParameter.GetOffsetX();
                }
                else
                {
                    style.GetLocation().X += currentParameter.GetOffsetY();
                }
            }
        }

        // Records the last line's end for the drawing pass; every earlier line was recorded at its
        // break.
        if (determineTextSize)
        {
            extentsForLines.Add(style.GetLocation().X);
            style.SetRotation(-style.GetSegments()[style.GetSegments().Count - 1].GetWidth());
        }

        return resultList;
    }

    /// <summary>
    /// Tallest run width on the first line. The scan stops at the first dirty run after index 0 and
    /// leaves that run out, but run 0 always counts even if dirty. The list must not be empty.
    /// </summary>
    internal static float MaxRunHeight(List<RenderSettings12> loadedParameterList)
    {
        var maxLineHeight = loadedParameterList[0].GetWidth();

        for (var i = 1; i < loadedParameterList.Count; i++)
        {
            var pv = loadedParameterList[i];
            if (pv.GetIsDirty())
            {
                break;
            }
            maxLineHeight = Math.Max(maxLineHeight, pv.GetWidth());
        }

        return maxLineHeight;
    }

    /// <summary>
    /// The cache key is built by formatting every font-defining run property into the resource
    /// format string. A hit on the renderer's bounds object skips loading. With no bounds object a
    /// font is loaded on every call.
    /// </summary>
    internal static TextFont2 GetTextFont(CadRenderer context, RenderSettings12 currentParameter, string defaultFont)
    {
        var fontdef = string.Format(ResourceStrings2.GetString(-923305848), currentParameter.GetLabel(), defaultFont, currentParameter.GetTag(), currentParameter.GetIsLocked(), currentParameter.GetIsSelected(), currentParameter.GetIsHidden(), currentParameter.GetWidth());
        if (context.GetBounds() != null)
        {
            if (context.GetBounds().Contains(fontdef))
            {
                return context.GetBounds().GetCachedFont(fontdef);
            }
        }

        var ret = TextLayoutHelper.LoadFont(currentParameter.GetLabel(), defaultFont,
            currentParameter.GetTag(), currentParameter.GetIsLocked(),
            currentParameter.GetIsSelected(), currentParameter.GetIsHidden());
        // Size is scaled to the run width, and the hidden flag adds the underline style to the
        // loaded options.
        var font = new TextFont2(
            FontScaling.ScaleFontSize(ret, currentParameter.GetWidth(), true),
            currentParameter.GetIsHidden() ? ret.GetOptions() | FontStyle3.Underline : ret.GetOptions(),
            ret);

        if (context.GetBounds() != null)
            context.GetBounds().CacheFont(fontdef, font);

        return font;
    }

    /// <summary>
    /// Four lines forming a rectangle as wide as the measured tag and twice the run width tall. The
    /// text matrix is first extended by the Scaling term built from minus half the run width.
    /// </summary>
    private static List<NodeBase5> CreateFrameLines(CadRenderer context, TextFont2 font, Matrix4 textTransformationMatrix, RenderSettings12 currentParameter, ArgbColor3 frameColor)
    {
        var lines = new List<NodeBase5>();
        var frameWidth = TextGeometryHelper.ComputeTextWidth(context, font, font, currentParameter.GetTag(), currentParameter.GetWidth(), true);
        var frameHeight = currentParameter.GetWidth() * 2f;
        textTransformationMatrix = textTransformationMatrix * Matrix4.Scaling(0d, -currentParameter.GetWidth() * 0.5, 0d);

        lines.Add(CreateLine(context, font, textTransformationMatrix, frameColor, new Point3D(0d, 0d, 0d, 1d), new Point3D(frameWidth, 0d, 0d, 1d)));
        lines.Add(CreateLine(context, font, textTransformationMatrix, frameColor, new Point3D(0d, frameHeight, 0d, 1d), new Point3D(frameWidth, frameHeight, 0d, 1d)));
        lines.Add(CreateLine(context, font, textTransformationMatrix, frameColor, new Point3D(0d, 0d, 0d, 1d), new Point3D(0d, frameHeight, 0d, 1d)));
        lines.Add(CreateLine(context, font, textTransformationMatrix, frameColor, new Point3D(frameWidth, 0d, 0d, 1d), new Point3D(frameWidth, frameHeight, 0d, 1d)));

        return lines;
    }

    /// <summary>
    /// Searches backwards from the run before idx for a smooth run and returns its stored Scale, or
    /// 0 when none exists. UpdateExtentRightX writes the value this reads.
    /// </summary>
    private static double GetCurrentTextExtentRightX(TextStyle4 style, int idx)
    {
        for (var i = idx - 1; i >= 0; i--)
        {
            if (style.GetSegments()[i].GetIsSmooth())
            {
                return style.GetSegments()[i].GetScale();
            }
        }

        return 0d;
    }

    /// <summary>
    /// Writes val onto the first smooth run after idx only; it does nothing when there is none.
    /// </summary>
    private static void UpdateExtentRightX(TextStyle4 style, int idx, double val)
    {
        for (var i = idx + 1; i < style.GetSegments().Count; i++)
        {
            if (style.GetSegments()[i].GetIsSmooth())
            {
                style.GetSegments()[i].SetScale(val);
                return;
            }
        }
    }

    /// <summary>
    /// Returns how far to move a line's start left, from the attachment column and the run's
    /// alignment. It dequeues exactly one extent per call in the drawing pass with useCache set,
    /// even when no case matches, so the queue must already hold an entry for every such line.
    /// </summary>
    private double GetEpsilonFactorForText(CadAttachmentPoint attachment, bool determineTextSize, bool useCache, TextStyle4 style, RenderSettings12 pv)
    {
        if (!determineTextSize & useCache)
        {
            var meanWidthForLines = extentsForLines[0];
            // An unbounded width is treated as 0, so alignment falls back to using only the line
            // width.
            var boundingWidth = double.IsInfinity(style.GetSpacing()) ? 0d : style.GetSpacing();
            extentsForLines.RemoveAt(0);

            switch (attachment)
            {
                case CadAttachmentPoint.TopLeft:
                case CadAttachmentPoint.MiddleLeft:
                case CadAttachmentPoint.BottomLeft:
                    switch (pv.GetOwner())
                    {
                        case AlignmentKind2.None:
                        case AlignmentKind2.Left:
                            return 0;
                        case AlignmentKind2.Center:
                            return -(boundingWidth / 2 - meanWidthForLines / 2);
                        case AlignmentKind2.Right:
                            return -boundingWidth + meanWidthForLines;
                    }
                    break;
                case CadAttachmentPoint.TopCenter:
                case CadAttachmentPoint.MiddleCenter:
                case CadAttachmentPoint.BottomCenter:
                    switch (pv.GetOwner())
                    {
                        case AlignmentKind2.None:
                        case AlignmentKind2.Center:
                            // Half the line width, so the line is centred on the insertion point.
                            return meanWidthForLines / 2;
                        case AlignmentKind2.Left:
                            return boundingWidth / 2;
                        case AlignmentKind2.Right:
                            return -boundingWidth / 2 + meanWidthForLines;
                    }
                    break;
                case CadAttachmentPoint.TopRight:
                case CadAttachmentPoint.MiddleRight:
                case CadAttachmentPoint.BottomRight:
                    switch (pv.GetOwner())
                    {
                        case AlignmentKind2.None:
                        case AlignmentKind2.Right:
                            return meanWidthForLines;
                        case AlignmentKind2.Center:
                            return boundingWidth / 2 + meanWidthForLines / 2;
                        case AlignmentKind2.Left:
                            return boundingWidth;
                    }
                    break;
            }
        }
        return 0;
    }

    /// <summary>
    /// Picks the run colour. Outline-only mode is always black. The run's own colour index is used
    /// only under the UseObjectColor draw type. Otherwise it falls back to the colour passed in.
    /// </summary>
    internal static ArgbColor3 ResolveRunColor(CadRenderer context, ArgbColor3 currentLineColor, TextStyle4 style, RenderSettings12 currentParameter, bool useExtentsOnly)
    {
        if (useExtentsOnly)
        {
            return ArgbColor3.Black;
        }

        ArgbColor3 indexedColor = null;

        if (context.GetRasterizationOptions() != null)
        {
            if (context.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
            {
                if (currentParameter.GetColorIndex().HasValue)
                {
                    var rgb = currentParameter.GetColorValue();
                    if (rgb.HasValue)
                    {
                        var red = rgb.Value >> 16 & 255;
                        var green = rgb.Value >> 8 & 255;
                        var blue = rgb.Value & 255;
                        // Swaps the red and blue bytes before resolving. Example: 0x112233 becomes
                        // 0x332211.
                        rgb = (blue << 16) + (green << 8) + red;
                    }

                    indexedColor = CadColorResolver.CreateCircleColor(currentParameter.GetColorIndex().Value, style.GetParentId(), rgb, style.GetTitle(), context, null);
                }
            }
        }

        return indexedColor ?? currentLineColor;
    }

    /// <summary>
    /// Returns the vertical step to the next line as a negative value, from the current run height,
    /// the next run's height, the style width as reference and the style opacity as spacing factor.
    /// </summary>
    internal static float ComputeLineAdvance(TextStyle4 style, float lineHeight, float heightOfNextParameter)
    {
        float lineHeightByReferenceValue = style.GetWidth();
        float lineSpacingFactor = style.GetOpacity();
        const float oneThird = 0.3333333f;
        if (Math.Abs(lineHeight - lineHeightByReferenceValue) > 0.0001f)
        {
            if (Math.Abs(lineHeight - heightOfNextParameter) < 0.0009999999f)
            {
                return -(lineSpacingFactor * (heightOfNextParameter + (lineHeight + lineHeightByReferenceValue) * oneThird));
            }
            if (Math.Abs(lineHeight - heightOfNextParameter) > 0f)
            {
                return -(lineSpacingFactor * (heightOfNextParameter + (lineHeight + lineHeightByReferenceValue) * oneThird) + (lineSpacingFactor - 1f) * (lineHeight - heightOfNextParameter));
            }
            if (Math.Abs(lineSpacingFactor - 1d) < double.Epsilon)
            {
                return -(heightOfNextParameter + (lineHeight + lineHeightByReferenceValue) * oneThird);
            }
        }

        // Reference-height lines step 1.6666666 heights times the factor, corrected by any drop to
        // the next height. Example: height 2.5, next 2.5, factor 1 gives -4.1667.
        return -(1.6666666f * lineHeight * lineSpacingFactor - (lineHeight - heightOfNextParameter));
    }

    /// <summary>
    /// Returns null unless the font is underlined or forceLine is set; callers add the result
    /// directly.
    /// </summary>
    private static ShapeGroup CreateUnderline(CadRenderer context, TextFont2 font, Matrix4 textTransformationMatrix, ArgbColor3 lineColor, double lineLength, char? firstChar, bool forceLine)
    {
        if (!forceLine && (font.GetStyle() & FontStyle3.Underline) != FontStyle3.Underline)
        {
            return null;
        }

        var startPoint = new Point3D(0d, 0d, 0d, 1d);
        var endPoint = new Point3D(lineLength, 0d, 0d, 1d);
        // Compensates the first glyph's left bearing by scaling it by 1/2048 and the font size, so
        // the line starts under the ink.
        var offsetX = !firstChar.HasValue ? 0f : -font.GetFont().GetWidthMap().GetMetrics(firstChar.Value).GetLeftBearing() / 2048f * font.GetSize();

        // Places the line below the baseline by the font descent divided by 1.8.
        textTransformationMatrix *= Matrix4.Scaling(offsetX, (float)(-font.GetDescent() / 1.8), 0d);
        return CreateLine(context, font, textTransformationMatrix, lineColor, startPoint, endPoint);
    }

    private static ShapeGroup CreateLine(CadRenderer context, TextFont2 font, Matrix4 textTransformationMatrix, ArgbColor3 lineColor, Point3D startPoint, Point3D endPoint)
    {
        // End points are transformed in code through the renderer transform, so the resulting path
        // holds final coordinates.
        var lineTransformMatrix = context.GetTransform() * textTransformationMatrix;
        var startPointInWCS = TransformPoint(startPoint.X, startPoint.Y, startPoint.Z, lineTransformMatrix);
        var endPointInWCS = TransformPoint(endPoint.X, endPoint.Y, endPoint.Z, lineTransformMatrix);

        // Pen width follows the font size. Example: size 15 gives 0.2.
        var line = new PathContext(DashPatternHelper.CreatePenWithWidth(lineColor, font.GetSize() / 75f, LineJoinStyle.Miter));
        line.SetSource(EntityFlags3.Decoration);
        line.SetQuality(RasterizationQualityValue.High);
        line.AddChild(PathGeometry3.FromLine(startPointInWCS, endPointInWCS));
        return line;
    }

    /// <summary>
    /// Builds a run's placement matrix from the style and the given offsets. The cache key includes
    /// the hash of the current location, so every pen movement creates a new entry. Without a
    /// bounds object nothing is cached.
    /// </summary>
    internal static Matrix4 ComputeTransform(CadRenderer context, TextStyle4 style, float widthFactor, float oblique, float offsetX, float offsetY)
    {
        var separator = ResourceStrings2.GetString(-923315047);
        var cacheKey = string.Concat(new[]
        {
            style.GetSummary(),
            separator,
            style.GetLocation().GetHashCode().ToString(),
            separator,
            widthFactor.GetHashCode().ToString(),
            separator,
            oblique.GetHashCode().ToString(),
            separator,
            offsetX.GetHashCode().ToString(),
            separator,
            offsetY.GetHashCode().ToString()
        });

        if (context.GetBounds() != null && context.GetBounds().Contains(cacheKey))
        {
            return context.GetBounds().GetCachedMatrix(cacheKey) * 1d;
        }

        var position = style.GetPosition();
        var obliqueMatrix = new Matrix4();
        // Shear term is the tangent of oblique, which is treated as radians.
        obliqueMatrix.GetElements()[0, 1] = (float)(Math.Sin(oblique) / Math.Cos(oblique));

        // With the style flag set the Y placement is 0; otherwise it is the pen Y plus offsetY
        // minus the style width.
        var lineY = style.GetIsEnabled() ? 0d : style.GetLocation().Y + offsetY - style.GetWidth();
        var transformMatrix = Matrix4.Scaling(position.X, position.Y, position.Z);
        var extrusionMatrix = ViewTransformBuilder.CreateExtrusionMatrix(style.GetDirection());
        // The flag also decides whether extrusion is applied before or after the position term.
        if (style.GetIsEnabled())
        {
            transformMatrix = extrusionMatrix * transformMatrix;
        }
        else
        {
            transformMatrix *= extrusionMatrix;
        }

        // Composed in this order: row/column translation, rotation by minus the style angle, pen
        // location plus offsetX, oblique shear, then the width factor.
        transformMatrix *= Matrix4.Translation(style.GetRows(), style.GetColumns(), 1d)
                           * Matrix4.RotationZ(-style.GetAngle())
                           * Matrix4.Scaling(style.GetLocation().X + offsetX, lineY, style.GetLocation().Z)
                           * obliqueMatrix
                           * Matrix4.Translation(widthFactor, 1d, 1d);

        if (context.GetBounds() != null)
        {
            context.GetBounds().CacheMatrix(cacheKey, transformMatrix * 1d);
        }

        return transformMatrix;
    }

    /// <summary>
    /// Returns null unless the style requests a background fill. The colour is the window colour,
    /// or a palette colour chosen by the style weight; palette index 0 gives null.
    /// </summary>
    private static ShapeGroup CreateBackground(TextStyle4 style, CadRenderer context, float textHeight, float textWidth, Matrix4 backgroundTransformMatrix)
    {
        ArgbColor3 backgroundFillColor;

        if ((style.GetFillMode() & CadFillSetting.UseBackgroundColor) != CadFillSetting.UseBackgroundColor)
        {
            return null;
        }

        if ((style.GetFillMode() & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor)
        {
            backgroundFillColor = context.GetBackgroundColor();
        }
        else
        {
            var colorIndex = style.GetWeight();
            var paletteColor = new PaletteColor2(colorIndex, context.GetStyles());
            backgroundFillColor = ArgbColor3.FromNativeColor(paletteColor.ToColor());
            if (colorIndex == 0)
            {
                return null;
            }
        }

        // Pads 5 percent of the width on each side and 35 percent of the height above and below.
        // Example: width 10, height 2 gives a box from (-0.5, -0.7) to (10.5, 2.7).
        var outlineBloatingX = textWidth * 0.05f;
        var outlineBloatingY = textHeight * 0.35f;

        var background = PathContext.Create(
            new[]
            {
                TransformPoint(-outlineBloatingX, -outlineBloatingY, 0d, backgroundTransformMatrix),
                TransformPoint(textWidth + outlineBloatingX, -outlineBloatingY, 0d, backgroundTransformMatrix),
                TransformPoint(textWidth + outlineBloatingX, textHeight + outlineBloatingY, 0d, backgroundTransformMatrix),
                TransformPoint(-outlineBloatingX, textHeight + outlineBloatingY, 0d, backgroundTransformMatrix)
            },
            true,
            EntityFlags3.Decoration,
            backgroundTransformMatrix,
            context.GetRasterizationQuality());
        background.SetFill(new SolidFill(backgroundFillColor));
        return background;
    }

    /// <summary>
    /// Transforms a vertex as a homogeneous point, then quantises it to the given rasterisation
    /// quality.
    /// </summary>
    internal static Vector3D2 TransformVertex(Vector3D2 vertex, Matrix4 transformMatrix, RasterizationQualityValue quality)
    {
        var point = new Point3D(vertex.GetX(), vertex.GetY(), vertex.GetZ(), 1d);
        point.Transform(transformMatrix);
        return PointQuantizer2.Quantize(point, quality);
    }

    /// <summary>
    /// Same transform as TransformVertex, but without quantisation.
    /// </summary>
    private static Vector3D2 TransformPoint(double x, double y, double z, Matrix4 transformMatrix)
    {
        var point = new Point3D(x, y, z, 1d);
        point.Transform(transformMatrix);
        return new Vector3D2(point.X, point.Y, point.Z);
    }
}
