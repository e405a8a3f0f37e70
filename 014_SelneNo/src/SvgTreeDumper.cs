/*
 * Renders a ContainerNode2 and its direct children as indented, SVG-like markup text. DumpTree
 * writes an opening svg tag through WriteHeader, passes each child of the container to DumpNode,
 * then writes the closing tag. DumpNode picks a formatter by the child's runtime type. Most
 * formatters start their attribute list with FormatPrimitiveAttributes or
 * FormatFilterableAttributes, then add attributes of their own. Indentation is made of tabs, and
 * the depth is passed down as an int, so formatters that emit nested lines can indent those lines
 * and their closing tag to match.
 */
using System;
using System.Text;

internal sealed class SvgTreeDumper
{
    /// <summary>
    /// Returns the whole dump as one string. The header and the closing tag get level + 1 tabs.
    /// Children are passed level + 2, and DumpNode adds one more, so with level 0 the svg lines sit
    /// at 1 tab and each child line at 3 tabs. Only the container's direct children are visited;
    /// any deeper lines come from formatters that emit nested content themselves.
    /// </summary>
    public static string DumpTree(ContainerNode2 image, int width, int level)
    {
        var sb = new StringBuilder();

        var indent = new string('\t', level + 1);
        WriteHeader(sb, image, width, level);
        // Children are written in the order GetChildren returns them; null children produce no
        // output because DumpNode returns early for them.
        foreach (var child in image.GetChildren())
        {
            DumpNode(child, sb, level + 2);
        }
        sb.AppendLine($"{indent}</svg>");
        return sb.ToString();
    }

    /// <summary>
    /// Writes the opening svg tag, ending with a newline, without closing the element. The caller
    /// must append the matching closing tag. The width attribute is always written first. Each
    /// margin is written only when it is nonzero, in this order: left as x, top as y, right as
    /// width, bottom as height. A margin gets a "px" suffix only when its border is
    /// BorderLine.Pixel. For example, a left margin of 5 with a Pixel left border adds x="5px".
    /// </summary>
    private static void WriteHeader(StringBuilder svg, ContainerNode2 image, int width, int indent)
    {
        var baseIndent = new string('\t', indent + 1);
        svg.Append($"{baseIndent}<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:svg=\"http://www.w3.org/2000/svg\" width=\"{width}\"");
        if (image.GetMarginLeft() != 0)
        {
            var unitX = image.GetLeftBorder() == BorderLine.Pixel ? "px" : string.Empty;
            svg.Append($" x=\"{image.GetMarginLeft()}{unitX}\"");

        }
        if (image.GetMarginTop() != 0)
        {
            var unitY = image.GetTopBorder() == BorderLine.Pixel ? "px" : string.Empty;
            svg.Append($" y=\"{image.GetMarginTop()}{unitY}\"");
        }

        if (image.GetMarginRight() != 0)
        {
            var unitWidth = image.GetRightBorder() == BorderLine.Pixel ? "px" : string.Empty;
            svg.Append($" width=\"{image.GetMarginRight()}{unitWidth}\"");
        }

        if (image.GetMarginBottom() != 0)
        {
            var unitHeight = image.GetBottomBorder() == BorderLine.Pixel ? "px" : string.Empty;
            svg.Append($" height=\"{image.GetMarginBottom()}{unitHeight}\"");
        }

        svg.AppendLine(">");
    }

    /// <summary>
    /// Writes one node at indent + 1 tabs, because indent is incremented before the tab string is
    /// built. A null node writes nothing. Type patterns are tried top to bottom and the first match
    /// wins, so a node whose type derives from one listed earlier goes to that earlier formatter.
    /// Every case returns right after appending, so only one line group is written per node.
    /// </summary>
    private static void DumpNode(IStyledNode node, StringBuilder sb, int indent)
    {
        if (node == null)
        {
            return;
        }

        // The incremented depth is also passed to the formatters that emit nested lines, so their
        // closing tags line up with the opening line.
        indent++;
        var baseIndent = new string('\t', indent);
        ContextHolder6 group;
        ConvolutionSettings polyline;
        NeighborSet pathOnly;
        Margins rect;
        TransformState text;
        switch (node)
        {
            case (ContextHolder6 sElement):
                group = sElement;
                sb.AppendLine(baseIndent + FormatGroup(group));
                return;
            case (ConvolutionSettings sElement):
                polyline = sElement;
                sb.AppendLine(baseIndent + FormatPolyline(polyline));
                return;
            case (NeighborSet sElement):
                pathOnly = sElement;
                // Append rather than AppendLine, because FormatPathOnly's output already ends with
                // a newline after its closing tag. Every other formatter returns text without a
                // trailing newline.
                sb.Append(baseIndent + FormatPathOnly(pathOnly, indent));
                return;
            case (Margins sElement):
                rect = sElement;
                sb.AppendLine(baseIndent + FormatRect(rect));
                return;
            case (TransformState sElement):
                text = sElement;
                sb.AppendLine(baseIndent + FormatText(text));
                return;
            case (ShapeState sElement):
                sb.AppendLine(baseIndent + FormatCircle(sElement, indent));
                return;
            case (TextStyle5 sElement):
                sb.AppendLine(baseIndent + FormatEllipse(sElement));
                return;
            case (TransformState3 sElement):
                sb.AppendLine(baseIndent + FormatPolygon(sElement));
                return;
            case (LayerOptions sElement):
                sb.AppendLine(baseIndent + FormatPath(sElement));
                return;
            case (Blend2 sElement):
                sb.AppendLine(baseIndent + FormatBlend(sElement));
                return;
            case (TextInfo sElement):
                sb.AppendLine(baseIndent + FormatSvgImage(sElement));
                return;
            case (ItemHolder3 sElement):
                sb.AppendLine(baseIndent + FormatStops(sElement, indent));
                return;
            case (BoxMetrics sElement):
                sb.AppendLine(baseIndent + FormatPattern(sElement));
                return;
            case (ScaleSettings sElement):
                sb.AppendLine(baseIndent + FormatLinearGradient(sElement));
                return;
            case (Transform2D sElement):
                sb.AppendLine(baseIndent + FormatRadialGradient(sElement, indent));
                return;
            case (FilterDefinition sElement):
                sb.AppendLine(baseIndent + FormatMerge(sElement));
                return;
            case (ImageSizeOptions sElement):
                sb.AppendLine(baseIndent + FormatMaskedPath(sElement));
                return;
            // Node types with no formatter become a markup comment naming the runtime type, so the
            // dump still completes instead of throwing.
            default:
                sb.AppendLine(baseIndent + "<!-- Not implemented:" + node.GetType().Name + " -->");
                return;
        }
    }

    /// <summary>
    /// Builds the shared attribute prefix. Each piece starts with a space, so it can follow a tag
    /// name directly. A null effect yields an empty string. The result attribute comes from
    /// GetComment and in2 from GetAlias, each only when non-empty. The four margins map to x, y,
    /// width and height exactly as in WriteHeader, with units from GetUnitSuffix.
    /// </summary>
    private static string FormatPrimitiveAttributes(FilterPrimitive effect, bool local)
    {
        if (effect == null)
        {
            return string.Empty;
        }

        var result = new StringBuilder();
        if (!string.IsNullOrEmpty(effect.GetComment()))
        {
            result.Append(" result=\"" + effect.GetComment() + "\"");
        }

        // The operators group as (Filter && is FilterableBase && result not null) ? alias :
        // ((local || format != default) ? name : empty). With local false and the format at its
        // default value, no in attribute is written. With local true, the enum name is written
        // even for the default. The is-check guards both casts.
        var input = effect.GetFormat() == FilterInput.Filter && effect is FilterableBase && ((FilterableBase)effect).GetResult() != null
            ? ((FilterableBase)effect).GetResult().GetAlias()
            : local || effect.GetFormat() != default(FilterInput) ? effect.GetFormat().ToString() : string.Empty;

        // An empty input means no in attribute at all, as opposed to writing in="".
        if (input != string.Empty)
        {
            result.Append(" in=\"" + input + "\"");
        }
        if (!string.IsNullOrEmpty(effect.GetAlias()))
        {
            result.Append(" in2=\"" + effect.GetAlias() + "\"");
        }

        if (effect.GetMarginLeft() != 0)
        {
            var x = effect.GetMarginLeft();
            result.Append(" x=\"" + x + GetUnitSuffix(effect.GetLeftBorder()) + "\"");
        }
        if (effect.GetMarginTop() != 0)
        {
            var y = effect.GetMarginTop();
            result.Append(" y=\"" + y + GetUnitSuffix(effect.GetTopBorder()) + "\"");
        }
        if (effect.GetMarginRight() != 0)
        {
            var width = effect.GetMarginRight();
            result.Append(" width=\"" + width + GetUnitSuffix(effect.GetRightBorder()) + "\"");
        }
        if (effect.GetMarginBottom() != 0)
        {
            var height = effect.GetMarginBottom();
            result.Append(" height=\"" + height + GetUnitSuffix(effect.GetBottomBorder()) + "\"");
        }

        return result.ToString();
    }

    /// <summary>
    /// Used by the filterable node types. It calls FormatPrimitiveAttributes with local set to
    /// true, so an in attribute is written even for the default format. It then always appends a
    /// parent attribute. The parent value is chosen like in, but from GetMode rather than
    /// GetFormat: the result's alias when the mode is Filter and a result exists, otherwise the
    /// mode's enum name.
    /// </summary>
    private static string FormatFilterableAttributes(FilterableBase effect)
    {
        if (effect == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();

        sb.Append(FormatPrimitiveAttributes(effect, true));
        var value = effect.GetMode() == FilterInput.Filter && effect.GetResult() != null
            ? effect.GetResult().GetAlias()
            : effect.GetMode().ToString();
        var parent = "parent=\"" + value + "\"";
        sb.Append(" " + parent);
        var result = sb.ToString();

        return result;
    }

    /// <summary>
    /// Emits a self-closing g tag. It carries the filterable attributes plus a mode attribute taken
    /// from the node's context through GetBlendModeName.
    /// </summary>
    private static string FormatGroup(ContextHolder6 group)
    {
        var properties = FormatFilterableAttributes(group);
        var blendMode = GetBlendModeName(group.GetContext());
        return "<g" + properties + " mode=\"" + blendMode + "\"/>";
    }

    /// <summary>
    /// Maps each listed BlendMode3 to a lowercase, hyphenated name; for example colorDodge becomes
    /// "color-dodge". Values not listed fall back to "normal", the same text as BlendMode3.normal.
    /// </summary>
    private static string GetBlendModeName(BlendMode3 mode)
    {
        switch (mode)
        {
            case BlendMode3.normal:
                return "normal";
            case BlendMode3.multiply:
                return "multiply";
            case BlendMode3.screen:
                return "screen";
            case BlendMode3.darken:
                return "darken";
            case BlendMode3.lighten:
                return "lighten";
            case BlendMode3.overlay:
                return "overlay";
            case BlendMode3.colorDodge:
                return "color-dodge";
            case BlendMode3.colorBurn:
                return "color-burn";
            case BlendMode3.hardLight:
                return "hard-light";
            case BlendMode3.softLight:
                return "soft-light";
            case BlendMode3.difference:
                return "difference";
            case BlendMode3.exclusion:
                return "exclusion";
            case BlendMode3.hue:
                return "hue";
            case BlendMode3.saturation:
                return "saturation";
            case BlendMode3.color:
                return "color";
            case BlendMode3.luminosity:
                return "luminosity";
            default:
                return "normal";
        }
    }

    /// <summary>
    /// A null node yields an empty string, which DumpNode still writes as a blank indented line.
    /// The fillRule attribute is always present and comes from GetTransform through
    /// GetSpreadMethodName.
    /// </summary>
    private static string FormatPolyline(ConvolutionSettings polyline)
    {
        if (polyline == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<polyline");
        sb.Append(FormatFilterableAttributes(polyline));
        sb.Append(" fillRule=\"" + GetSpreadMethodName(polyline.GetTransform()) + "\"");
        // The points attribute is omitted when the weights are null or empty. Otherwise the
        // weights are joined with single spaces in invariant culture, so {1.5, 2} gives
        // points="1.5 2" regardless of the machine's locale.
        if (polyline.GetWeights() != null && polyline.GetWeights().Length > 0)
        {
            var points = string.Empty;
            for (var i = 0; i < polyline.GetWeights().Length; i++)
            {
                if (i > 0)
                {
                    points += " ";
                }
                points += polyline.GetWeights()[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            sb.Append(" points=\"" + points + "\"");
        }

        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Emits a multi-line element. The opening tag has no leading tabs of its own, because DumpNode
    /// prefixes it. Each present transfer function goes on its own line at indent + 1 tabs. The
    /// closing tag at indent tabs ends with a newline. The four children come from the node's sides
    /// in the fixed order top, right, bottom, left, written as path, fill, stroke and clip; any
    /// null side is simply left out.
    /// </summary>
    private static string FormatPathOnly(NeighborSet pathOnly, int indent)
    {
        if (pathOnly == null)
        {
            return string.Empty;
        }

        var indentation = new string('\t', indent);
        var sb = new StringBuilder("<pathOnly");
        sb.Append(FormatPrimitiveAttributes(pathOnly, false));
        sb.AppendLine(">");
        var indent2 = indent + 1;
        WriteTransferFunction(sb, "path", pathOnly.GetTop(), indent2);
        WriteTransferFunction(sb, "fill", pathOnly.GetRight(), indent2);
        WriteTransferFunction(sb, "stroke", pathOnly.GetBottom(), indent2);
        WriteTransferFunction(sb, "clip", pathOnly.GetLeft(), indent2);
        sb.AppendLine($"{indentation}</pathOnly>");
        return sb.ToString();
    }

    /// <summary>
    /// The spreadMethod attribute is always written, from GetSource through GetBoundingBoxName. The
    /// four position attributes follow only in the objectBoundingBoxBottomLeft case.
    /// </summary>
    private static string FormatRect(Margins rect)
    {
        if (rect == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<rect");
        sb.Append(FormatFilterableAttributes(rect));
        sb.Append(" spreadMethod=\"" + GetBoundingBoxName(rect.GetSource()) + "\"");
        // Only for this source value are left, top, right and bottom written, as x, y, width and
        // height in invariant culture. Every other source leaves the rect with no geometry
        // attributes.
        if (rect.GetSource() == ColorMatrixType.objectBoundingBoxBottomLeft)
        {
            var x = rect.GetLeft();
            sb.Append(" x=\"" + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            var y = rect.GetTop();
            sb.Append(" y=\"" + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            var width = rect.GetRight();
            sb.Append(" width=\"" + width.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            var height = rect.GetBottom();
            sb.Append(" height=\"" + height.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }

        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Each attribute after the shared prefix is written only when its value is nonzero, non-empty
    /// or true. When neither Index nor Offset is zero-free, nothing is added; when either is
    /// nonzero, both go into one x attribute as a space-separated pair. For example, Index 3 and
    /// Offset 0 give x="3 0". That pair uses default string concatenation, not the invariant
    /// culture.
    /// </summary>
    private static string FormatText(TransformState text)
    {
        if (text == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<text");
        sb.Append(FormatPrimitiveAttributes(text, false));
        if (text.Index() != 0 || text.Offset() != 0)
        {
            sb.Append(" x=\"" + text.Index() + " " + text.Offset() + "\"");
        }
        // The rotate list is built the same way as the polyline points: space-separated, invariant
        // culture, and omitted when null or empty.
        if (text.Weights() != null && text.Weights().Length > 0)
        {
            var characterRotate = string.Empty;
            for (var i = 0; i < text.Weights().Length; i++)
            {
                if (i > 0)
                {
                    characterRotate += " ";
                }
                characterRotate += text.Weights()[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            sb.Append(" rotate=\"" + characterRotate + "\"");
        }
        if (text.HorizontalScale() != 0)
        {
            sb.Append(" fill-opacity=\"" + text.HorizontalScale().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        if (text.VerticalScale() != 0)
        {
            sb.Append(" fill-opacity=\"" + text.VerticalScale().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        if (text.Depth() != 0)
        {
            sb.Append(" font-size=\"" + text.Depth() + "\"");
        }
        if (text.Mode() != 0)
        {
            sb.Append(" font-size=\"" + text.Mode() + "\"");
        }
        // A nonzero Filter value is turned into its name through GetEdgeModeName.
        if (text.Filter() != 0)
        {
            sb.Append(" font-style=\"" + GetEdgeModeName(text.Filter()) + "\"");
        }
        if (text.Enabled())
        {
            sb.Append(" font-variant=\"small-caps\"");
        }
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Unlike most formatters, this one emits an open element: the opening tag ends with a newline,
    /// and an optional brush child follows at indent + 1 tabs. The closing tag has no trailing
    /// newline, because DumpNode's AppendLine supplies it. The cx, cy and clip-path attributes are
    /// each written only when their source value is nonzero.
    /// </summary>
    private static string FormatCircle(ShapeState node, int indent)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<circle");
        sb.Append(FormatPrimitiveAttributes(node, false));
        var indentation = new string('\t', indent);
        if (node.GetScaleX() != 0)
        {
            sb.Append(" cx=\"" + node.GetScaleX().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        if (node.GetScaleY() != 0)
        {
            sb.Append(" cy=\"" + node.GetScaleY().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        if (node.GetLayerIndex() != 0)
        {
            // The layer index is resolved to a name through NamedColorTable.GetColorName before
            // being placed in the url reference.
            sb.Append(" clip-path=\"url(#" + NamedColorTable.GetColorName(node.GetLayerIndex()) + "\"");
        }
        sb.AppendLine(">");
        // When there is no brush, the closing tag follows the opening line immediately.
        if (node.GetBrush() != null)
        {
            sb.Append(FormatStyle(node.GetBrush(), indent));
        }

        sb.Append($"{indentation}</circle>");
        return sb.ToString();
    }

    /// <summary>
    /// Takes the filterable attributes, including parent. The r attribute comes from the font size
    /// when it is nonzero. The rx and ry attributes are copied verbatim from the font name and text
    /// strings, and only when those strings are non-empty.
    /// </summary>
    private static string FormatEllipse(TextStyle5 node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<ellipse");
        sb.Append(FormatFilterableAttributes(node));
        if (node.GetFontSize() != 0)
        {
            sb.Append(" r=\"" + node.GetFontSize().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        if (!string.IsNullOrEmpty(node.GetFontName()))
        {
            sb.Append(" rx=\"" + node.GetFontName() + "\"");
        }
        if (!string.IsNullOrEmpty(node.GetText()))
        {
            sb.Append(" ry=\"" + node.GetText() + "\"");
        }

        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Returns one self-closing line ending with a newline, indented one tab deeper than the indent
    /// it receives, so it nests inside the caller's element. Each numeric attribute is written only
    /// when nonzero, in invariant culture. A null brush yields an empty string.
    /// </summary>
    private static string FormatStyle(BrushStyle node, int indent)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        indent++;
        var indentation = new string('\t', indent);
        switch (node)
        {
            case FloatRange sNode:
                sb.Append($"{indentation}<feGaussianBlur");
                if (sNode.GetLowerBound() != 0)
                {
                    sb.Append(" stdDeviation=\"" + sNode.GetLowerBound().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sNode.GetUpperBound() != 0)
                {
                    sb.Append(" edgeMode=\"" + sNode.GetUpperBound().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                sb.AppendLine(@"/>");
                return sb.ToString();

            case SpacingValues sFilter:
                sb.Append($"{indentation}<feColorMatrix");
                if (sFilter.GetPrimaryValue() != 0)
                {
                    sb.Append(" x=\"" + sFilter.GetPrimaryValue().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetSecondaryValue() != 0)
                {
                    sb.Append(" y=\"" + sFilter.GetSecondaryValue().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetTertiaryValue() != 0)
                {
                    sb.Append(" result=\"" + sFilter.GetTertiaryValue().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                sb.AppendLine(@"/>");
                return sb.ToString();

            case BoxSpacing sFilter:
                sb.Append($"{indentation}<feComponentTransfer");
                if (sFilter.GetPointDY() != 0)
                {
                    sb.Append(" tableValues=\"" + sFilter.GetPointDY().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetPointDY() != 0)
                {
                    sb.Append(" valueType=\"" + sFilter.GetPointDY().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetPointBY() != 0)
                {
                    sb.Append(" slope=\"" + sFilter.GetPointBY().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetPointCX() != 0)
                {
                    sb.Append(" intercept=\"" + sFilter.GetPointCX().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetPointCY() != 0)
                {
                    sb.Append(" exponent=\"" + sFilter.GetPointCY().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                if (sFilter.GetPointDX() != 0)
                {
                    sb.Append(" r=\"" + sFilter.GetPointDX().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
                }
                sb.AppendLine(@"/>");
                return sb.ToString();

            // Any other BrushStyle subtype throws. Nothing in this class catches the exception, so
            // it ends the whole DumpTree call rather than producing a partial dump.
            default:
                throw new ArgumentOutOfRangeException("Unhandled filter operation type");
        }
    }

    /// <summary>
    /// The x1, y1 and stroke-width attributes are always written, even when zero. The offset
    /// attribute collapses to a single number when both B scales are equal: 2 and 2 give
    /// offset="2", while 2 and 3 give offset="2 3". The clip-path attribute is added only for
    /// nonzero flags.
    /// </summary>
    private static string FormatPolygon(TransformState3 node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<polygon");
        sb.Append(FormatPrimitiveAttributes(node, false));
        sb.Append(" x1=\"" + node.GetHorizontalScaleA().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(" y1=\"" + node.GetVerticalScaleA().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        if (node.GetHorizontalScaleB() == node.GetVerticalScaleB())
        {
            sb.Append(" offset=\"" + node.GetHorizontalScaleB().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        else
        {
            sb.Append(" offset=\"" + node.GetHorizontalScaleB().ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + node.GetVerticalScaleB().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }

        if (node.GetFlags() != 0)
        {
            sb.Append(" clip-path=\"url(#" + NamedColorTable.GetColorName(node.GetFlags()) + "\"");
        }
        sb.Append(" stroke-width=\"" + node.GetOpacity().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// A nonzero level adds a clip-path reference resolved through NamedColorTable. The
    /// stroke-width attribute comes from GetRatio and is always written.
    /// </summary>
    private static string FormatPath(LayerOptions node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<path");
        sb.Append(FormatPrimitiveAttributes(node, false));
        if (node.GetLevel() != 0)
        {
            sb.Append(" clip-path=\"url(#" + NamedColorTable.GetColorName(node.GetLevel()) + "\"");
        }
        sb.Append(" stroke-width=\"" + node.GetRatio().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Emits a radialGradient tag whose offset collapses like the polygon's: equal start and end
    /// give a single number, otherwise a space-separated pair. The font-style attribute is written
    /// only when the edge mode differs from the enum's default value.
    /// </summary>
    private static string FormatBlend(Blend2 node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<radialGradient");
        sb.Append(FormatPrimitiveAttributes(node, false));
        if (node.GetStartOffset() == node.GetEndOffset())
        {
            sb.Append(" offset=\"" + node.GetStartOffset().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        else
        {
            sb.Append(" offset=\"" + node.GetStartOffset().ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + node.GetEndOffset().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }

        if (node.GetEdgeMode() != default(EdgeMode))
        {
            sb.Append(" font-style=\"" + GetEdgeModeName(node.GetEdgeMode()) + "\"");
        }
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// The primary text is written verbatim as filepath, and only when it is non-empty; no escaping
    /// is applied.
    /// </summary>
    private static string FormatSvgImage(TextInfo node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<svgImage");
        sb.Append(FormatPrimitiveAttributes(node, false));
        if (!string.IsNullOrEmpty(node.GetPrimaryText()))
        {
            sb.Append(" filepath=\"" + node.GetPrimaryText() + "\"");
        }
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Emits a linearGradient element with one stop child per item, each at indent + 1 tabs, and a
    /// closing tag at indent tabs without a trailing newline. A null item list yields an empty
    /// element.
    /// </summary>
    private static string FormatStops(ItemHolder3 node, int indent)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        var indentation = new string('\t', indent);
        var indentation2 = new string('\t', indent + 1);

        sb.Append("<linearGradient");
        sb.Append(FormatPrimitiveAttributes(node, false));
        sb.AppendLine(">");
        if (node.GetItems() != null)
        {
            for (var i = 0; i < node.GetItems().Count; i++)
            {
                // Each item is cast to MergeNode, so the list is expected to hold only MergeNode
                // instances or nulls. Null items are skipped.
                var child = (MergeNode)node.GetItems()[i];
                if (child != null)
                {
                    // The stop id is chosen by the same rule as the in attribute: the result's
                    // alias when the format is Filter and a result exists, otherwise the format's
                    // enum name.
                    var input = child.GetFormat() == FilterInput.Filter && child.GetResult() != null
                        ? child.GetResult().GetAlias()
                        : child.GetFormat().ToString();
                    sb.AppendLine(indentation2 + "<stop id=\"" + input + @"""/>");
                }
            }
        }

        sb.Append($"{indentation}</linearGradient>");
        return sb.ToString();
    }

    /// <summary>
    /// The spreadMethod attribute always comes from GetStyle through GetCompositeName. The x
    /// attribute holds the width alone when width equals height, for example x="4", and the pair
    /// "width height" otherwise, for example x="4 6".
    /// </summary>
    private static string FormatPattern(BoxMetrics node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<pattern");
        sb.Append(FormatPrimitiveAttributes(node, false));
        sb.Append(" spreadMethod=\"" + GetCompositeName(node.GetStyle()) + "\"");
        if (node.GetWidth() == node.GetHeight())
        {
            sb.Append(" x=\"" + node.GetWidth().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        else
        {
            sb.Append(" x=\"" + node.GetWidth().ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + node.GetHeight().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }

        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// The x1 and y1 attributes come from the horizontal and vertical values and are written
    /// unconditionally, including zeros.
    /// </summary>
    private static string FormatLinearGradient(ScaleSettings node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<linearGradient");
        sb.Append(FormatPrimitiveAttributes(node, false));
        sb.Append(" x1=\"" + node.GetHorizontal().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(" y1=\"" + node.GetVertical().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// The cx, cy, r and clip-path attributes are written unconditionally; clip-path is resolved
    /// from GetCount even when the count is zero. The nested style goes through FormatStyle, which
    /// returns an empty string for a null style, so the element then contains only its closing tag.
    /// A style type that FormatStyle does not handle throws out of this method.
    /// </summary>
    private static string FormatRadialGradient(Transform2D node, int indent)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        var indentation = new string('\t', indent);
        sb.Append("<radialGradient");

        sb.Append(FormatPrimitiveAttributes(node, false));
        sb.Append(" cx=\"" + node.GetLeft().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(" cy=\"" + node.GetTop().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        sb.Append(" r=\"" + node.GetScale().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");

        sb.Append(" clip-path=\"url(#" + NamedColorTable.GetColorName(node.GetCount()) + "\"");
        sb.AppendLine(">");
        sb.Append(FormatStyle(node.GetStyle(), indent));
        sb.Append($"{indentation}</radialGradient>");
        var result = sb.ToString();

        return result;
    }

    /// <summary>
    /// The null pattern case returns an empty string. Any other node becomes a self-closing feMerge
    /// tag carrying only the shared attributes.
    /// </summary>
    private static string FormatMerge(FilterDefinition image)
    {
        switch (image)
        {
            case (null):
                return string.Empty;
        }

        var sb = new StringBuilder("<feMerge");
        sb.Append(FormatPrimitiveAttributes(image, false));
        sb.Append("/>");

        var result = sb.ToString();
        return result;
    }

    /// <summary>
    /// The fillRule attribute always comes from GetFormat through GetInterpolationName.
    /// </summary>
    private static string FormatMaskedPath(ImageSizeOptions node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder("<path");
        sb.Append(FormatPrimitiveAttributes(node, false));
        sb.Append(" fillRule=\"" + GetInterpolationName(node.GetFormat()) + "\"");
        // When width equals height, a single mask value is written, and only if it is nonzero.
        // Otherwise the pair is written. So 0 and 0 add nothing, 4 and 4 give mask="4", and 4 and
        // 5 give mask="4 5".
        if (node.GetWidth() == node.GetHeight())
        {
            if (node.GetWidth() != 0)
            {
                sb.Append(" mask=\"" + node.GetWidth().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            }
        }
        else
        {
            sb.Append(" mask=\"" + node.GetWidth().ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + node.GetHeight().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }

        if (node.GetMode() != 0)
        {
            sb.Append(" clip-path=\"" + node.GetMode().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        if (node.GetCount() != 0)
        {
            sb.Append(" clip-rule=\"" + node.GetCount().ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        // The clipPathUnits attribute is written only when the node is enabled.
        if (node.IsEnabled())
        {
            sb.Append(" clipPathUnits=\"" + (node.IsEnabled() ? "objectBoundingBox" : "userSpaceOnUse") + "\"");
        }
        sb.Append(@"/>");
        return sb.ToString();
    }

    /// <summary>
    /// Only BorderLine.Pixel maps to "px"; every other value gives no suffix, leaving the number
    /// bare.
    /// </summary>
    private static string GetUnitSuffix(BorderLine units)
    {
        switch (units)
        {
            case BorderLine.Pixel:
                return "px";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps each listed FilterInput to its name; a value not listed returns an empty string.
    /// </summary>
    private static string GetFilterInputName(FilterInput input)
    {
        switch (input)
        {
            case FilterInput.SourceGraphic:
                return "SourceGraphic";
            case FilterInput.SourceAlpha:
                return "SourceAlpha";
            case FilterInput.BackgroundImage:
                return "BackgroundImage";
            case FilterInput.BackgroundAlpha:
                return "BackgroundAlpha";
            case FilterInput.FillPaint:
                return "FillPaint";
            case FilterInput.StrokePaint:
                return "StrokePaint";
            case FilterInput.Filter:
                return "Filter";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Both Unknown and any value not listed map to "undefined".
    /// </summary>
    private static string GetSpreadMethodName(ColorMatrix2 spreadMethod)
    {
        switch (spreadMethod)
        {
            case ColorMatrix2.Unknown:
                return "undefined";
            case ColorMatrix2.Repeat:
                return "repeat";
            case ColorMatrix2.Reflect:
                return "reflect";
            case ColorMatrix2.Pad:
                return "pad";
            default:
                return "undefined";
        }
    }

    /// <summary>
    /// Writes one self-closing child line at the given depth, ending with a newline. A null
    /// function writes nothing, so that side simply has no line. The fillRule attribute is always
    /// present. Linear adds slope and intercept as x1 and y1. Gamma adds exponent, amplitude and
    /// offset. Any other function type gets only fillRule.
    /// </summary>
    private static void WriteTransferFunction(StringBuilder svg, string aspect, TransferFunction paint, int indent)
    {
        if (paint == null)
        {
            return;
        }
        var baseIndent = new string('\t', indent);
        svg.Append(baseIndent + "<" + aspect);
        svg.Append(" fillRule=\"" + GetFunctionTypeName(paint.GetFunctionType()) + "\"");
        if (paint.GetFunctionType() == ToneCurveType.Linear)
        {
            var x1 = paint.GetSlope();
            svg.Append(" x1=\"" + x1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            var y1 = paint.GetIntercept();
            svg.Append(" y1=\"" + y1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }
        else if (paint.GetFunctionType() == ToneCurveType.Gamma)
        {
            var exponent = paint.GetExponent();
            svg.Append(" exponent=\"" + exponent.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            var amplitude = paint.GetAmplitude();
            svg.Append(" amplitude=\"" + amplitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
            var offset = paint.GetOffset();
            svg.Append(" offset=\"" + offset.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"");
        }

        svg.AppendLine(@"/>");
    }

    /// <summary>
    /// Discrete falls through to the default branch, so it is written as "identity", the same as
    /// Identity and any value not listed.
    /// </summary>
    private static string GetFunctionTypeName(ToneCurveType funcType)
    {
        switch (funcType)
        {
            case ToneCurveType.Identity:
                return "identity";
            case ToneCurveType.Table:
                return "table";
            case ToneCurveType.Linear:
                return "linear";
            case ToneCurveType.Gamma:
                return "gamma";
            case ToneCurveType.Discrete:
            default:
                return "identity";
        }
    }

    /// <summary>
    /// Any value not listed maps to "objectBoundingBox", the same text as the plain
    /// objectBoundingBox case.
    /// </summary>
    private static string GetBoundingBoxName(ColorMatrixType ptrType)
    {
        switch (ptrType)
        {
            case ColorMatrixType.objectBoundingBox:
                return "objectBoundingBox";
            case ColorMatrixType.objectBoundingBoxCentered:
                return "objectBoundingBoxCentered";
            case ColorMatrixType.objectBoundingBoxTopLeft:
                return "objectBoundingBoxTopLeft";
            case ColorMatrixType.objectBoundingBoxTopRight:
                return "objectBoundingBoxTopRight";
            case ColorMatrixType.objectBoundingBoxBottomRight:
                return "objectBoundingBoxBottomRight";
            case ColorMatrixType.objectBoundingBoxBottomLeft:
                return "objectBoundingBoxBottomLeft";
            default:
                return "objectBoundingBox";
        }
    }

    /// <summary>
    /// Both None and any value not listed give "none".
    /// </summary>
    private static string GetEdgeModeName(EdgeMode spreadMethod)
    {
        switch (spreadMethod)
        {
            case EdgeMode.Duplicate:
                return "duplicate";
            case EdgeMode.Wrap:
                return "wrap";
            case EdgeMode.None:
                return "none";
            default:
                return "none";
        }
    }

    /// <summary>
    /// Any value other than CSB gives "standard".
    /// </summary>
    private static string GetCompositeName(CompositeOperator colorsBlend)
    {
        switch (colorsBlend)
        {
            case CompositeOperator.Standard:
                return "standard";
            case CompositeOperator.CSB:
                return "csb";
            default:
                return "standard";
        }
    }

    /// <summary>
    /// Any value other than Ignore gives "use".
    /// </summary>
    private static string GetInterpolationName(ColorInterpolation stopsFade)
    {
        switch (stopsFade)
        {
            case ColorInterpolation.Ignore:
                return "ignore";
            case ColorInterpolation.Use:
                return "use";
            default:
                return "use";
        }
    }
}
