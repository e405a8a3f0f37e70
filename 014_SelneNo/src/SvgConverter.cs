/*
 * Turns one parsed filter element into a ContainerNode2 of effect objects and registers it in a
 * caller-supplied dictionary under the element's id. RegisterDefinitions walks the element's
 * children in order and hands each to LoadChildEffect, which picks an effect type by the child's
 * name, fills it from attributes, and then applies the settings shared by every effect. Helpers
 * parse number lists, region values and keyword attributes into enums, and unknown or null
 * keywords fall back to a default instead of failing. An effect can refer by name only to effects
 * already added to the container, so the order of the children matters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

/// <summary>
/// Loads SVG filter definitions and their effects.
/// </summary>
internal static class SvgConverter {
    /// <summary>
    /// Registers the container before its effects are loaded, but the same reference is stored, so
    /// effects added below are visible through the dictionary.
    /// </summary>
    public static void RegisterDefinitions(SvgElement2 element, Dictionary<string, ContainerNode2> filters, ShapeRenderer context, SizeF size) {

        var imgFilter = new ContainerNode2();

        // The id is read through the Properties indexer and becomes the dictionary key for this
        // filter.
        var filterID = element.Properties[StringDecoder.DecodeString(312677335)];
        //load filter region attributes
        LoadSourceAttributes(element, imgFilter);
        // Dictionary.Add throws ArgumentException when two elements share an id, so each id can be
        // registered only once per dictionary.
        filters.Add(filterID, imgFilter);
        //load filter effects
        for (var i = 0; i < element.GetChildren().Count; i++) {
            // Children are loaded and appended one at a time, which lets a later effect's input
            // name resolve against the earlier ones through GetFilterInput.
            var child = LoadChildEffect(element.GetChildren()[i], imgFilter, context);
            // A null result means the child's name matched no branch, and such children are
            // dropped silently.
            if (child != null) {
                imgFilter.GetChildren().Add(child);
            }
        }
    }

    /// <summary>
    /// Loads child element of filter - effects e.g. feMerge
    /// </summary>
    /// <param name="effectNode">Current effect node</param>
    /// <param name="imgFilter">Filter image</param>
    /// <param name="context">Renderer used to resolve colors</param>
    /// <returns>Returns filter effect.</returns>
    private static IStyledNode LoadChildEffect(
        SvgElement2 effectNode,
        ContainerNode2 imgFilter,
        ShapeRenderer context) {
        // Stays null unless a branch below matches, and that null is what makes the shared setup
        // at the end get skipped.
        IStyledNode filterEffect = null;
        // Each branch compares this name to one decoded string with exact, case-sensitive
        // equality, so only one branch can run.
        var effectName = effectNode.GetSvgName();

        if (effectName == StringDecoder.DecodeString(312814441)) {
            // An absent attribute gives an empty array, so both deviations become 0.
            var stdDevs = ReadSpaceSeparatedFloatArray(effectNode.GetProperty(StringDecoder.DecodeString(312814119)));
            // The Y deviation repeats X when only one number is given: "2" gives 2 and 2, while "2
            // 3" gives 2 and 3.
            var stdDevX = stdDevs.Length > 0 ? stdDevs[0] : 0f;
            var blur = new Blend2();
            blur.SetStdDeviationX(stdDevX);
            blur.SetStdDeviationY(stdDevs.Length > 1 ? stdDevs[1] : stdDevX);
            blur.SetEdgeMode(GetEdgeMode(effectNode.GetProperty(StringDecoder.DecodeString(312814130))));
            filterEffect = blur;
        }
        else if (effectName == StringDecoder.DecodeString(312814450)) {
            // The color text is parsed through the renderer's path style applier, so the same
            // color rules as shape painting apply here.
            var color = context.GetPathStyleApplier().ParseColor(effectNode.GetProperty(StringDecoder.DecodeString(312815045)));
            var flood = new LayerOptions();
            // The parsed color is stored as its packed ARGB integer rather than as a Color.
            flood.SetLevel(color.ToArgb());
            flood.SetRatio(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312815059)), 0f));
            filterEffect = flood;
        }
        else if (effectName == StringDecoder.DecodeString(312814340)) {
            // This second input is resolved against effects already in imgFilter, so a name that
            // appears only later falls back to SourceGraphic.
            var secondInput = effectNode.GetProperty(StringDecoder.DecodeString(312815103));
            var blend = new ContextHolder6();
            blend.SetMode(GetFilterInput(secondInput, imgFilter));
            // GetBlendMode throws ArgumentNullException on a null value, so this branch is the
            // only one that fails on that attribute rather than defaulting.
            blend.SetContext(GetBlendMode(effectNode.GetProperty(StringDecoder.DecodeString(312990438))));
            filterEffect = blend;
            blend.ApplyFilter(secondInput, imgFilter);
        }
        else if (effectName == StringDecoder.DecodeString(312814394)) {
            // Both values default to 0f, so an element without them yields a zero shift.
            var offset = new ScaleSettings();
            offset.SetHorizontal(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312813127)), 0f));
            offset.SetVertical(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312813148)), 0f));
            filterEffect = offset;
        }
        else if (effectName == StringDecoder.DecodeString(312814285)) {
            var secondInput = effectNode.GetProperty(StringDecoder.DecodeString(312815103));
            // Margins carries the second input, the operator and four numbers read from separate
            // attributes, each defaulting to 0f.
            var composite = new Margins();
            composite.SetMode(GetFilterInput(secondInput, imgFilter));
            // GetColorMatrixType maps the operator keyword and uses Over when it is null or
            // unknown.
            composite.SetSource(GetColorMatrixType(effectNode.GetProperty(StringDecoder.DecodeString(312815093))));
            composite.SetLeft(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814980)), 0f));
            composite.SetTop(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312815005)), 0f));
            composite.SetRight(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814994)), 0f));
            composite.SetBottom(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312815019)), 0f));
            filterEffect = composite;
            composite.ApplyFilter(secondInput, imgFilter);
        }
        else if (effectName == StringDecoder.DecodeString(312814299)) {
            // This effect needs no attributes of its own, and only the shared settings at the end
            // are applied to it.
            filterEffect = new FilterDefinition();
        }
        else if (effectName == StringDecoder.DecodeString(312814316)) {
            var secondInput = effectNode.GetProperty(StringDecoder.DecodeString(312815103));
            var displacement = new TextStyle5();
            displacement.SetMode(GetFilterInput(secondInput, imgFilter));
            // The first numeric attribute is stored as the font size, with a fallback of 0f.
            displacement.SetFontSize(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312949037)), 0f));
            // These two attributes are passed through as raw strings without parsing, so null
            // stays null.
            displacement.SetFontName(effectNode.GetProperty(StringDecoder.DecodeString(312815008)));
            displacement.SetText(effectNode.GetProperty(StringDecoder.DecodeString(312814923)));
            filterEffect = displacement;
            displacement.ApplyFilter(secondInput, imgFilter);
        }
        else if (effectName == StringDecoder.DecodeString(312814358)) {
            var merge = new ItemHolder3();
            // The items come from the element's own children, each resolved against the effects
            // loaded before this one.
            merge.SetItems(LoadMergeNodes(effectNode, imgFilter));
            filterEffect = merge;
        }
        else if (effectName == StringDecoder.DecodeString(312814376)) {
            var image = new TextInfo();
            // The attribute is stored as raw text, and nothing here loads or checks what it points
            // to.
            image.SetPrimaryText(effectNode.GetProperty(StringDecoder.DecodeString(312968527)));
            filterEffect = image;
        }
        else if (effectName == StringDecoder.DecodeString(312814236)) {
            // Floats are truncated to ints, so "3.7" gives 3.
            var order = ReadIntArray(effectNode.GetProperty(StringDecoder.DecodeString(312814930)));
            var convolve = new TransformState();
            // Unlike the deviation pairs, the second value does not repeat the first: "3" gives
            // Index 3 and Offset 0.
            convolve.Index(order.Length != 0 ? order[0] : 0);
            convolve.Offset(order.Length > 1 ? order[1] : 0);
            // The kernel values are kept in document order and are not checked against the two
            // sizes above.
            convolve.Weights(ReadSpaceSeparatedFloatArray(effectNode.GetProperty(StringDecoder.DecodeString(312814950))));
            convolve.HorizontalScale(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814965)), 0f));
            convolve.VerticalScale(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814855)), 0f));
            // The parsed floats are cast to int, which truncates toward zero, so "2.9" gives 2 and
            // "-1.5" gives -1.
            convolve.Depth((int)LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814874)), 0f));
            convolve.Mode((int)LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814892)), 0f));
            convolve.Filter(GetEdgeMode(effectNode.GetProperty(StringDecoder.DecodeString(312814130))));
            convolve.Enabled(effectNode.GetProperty(StringDecoder.DecodeString(312814910)) == StringDecoder.DecodeString(312676930));
            filterEffect = convolve;
        }
        else if (effectName == StringDecoder.DecodeString(312814247)) {
            var lighting = new Transform2D();
            // The three numbers each default to 0f when the attribute value is absent or cannot be
            // parsed.
            lighting.SetLeft(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814794)), 0f));
            lighting.SetTop(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814809)), 0f));
            lighting.SetScale(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814816)), 0f));
            var color = context.GetPathStyleApplier().ParseColor(effectNode.GetProperty(StringDecoder.DecodeString(312814731)));
            // The color is stored as a packed ARGB integer through SetCount.
            lighting.SetCount(color.ToArgb());
            // LoadBrushStyle reads only the child keyed 0, so the kind of that child decides which
            // BrushStyle is built, or null.
            lighting.SetStyle(LoadBrushStyle(effectNode));
            filterEffect = lighting;
        }
        else if (effectName == StringDecoder.DecodeString(312814324)) {
            var lighting = new ShapeState();
            lighting.SetScaleX(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814794)), 0f));
            lighting.SetScaleY(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814740)), 0f));
            var color = context.GetPathStyleApplier().ParseColor(effectNode.GetProperty(StringDecoder.DecodeString(312814731)));
            lighting.SetLayerIndex(color.ToArgb());
            lighting.SetBrush(LoadBrushStyle(effectNode));
            filterEffect = lighting;
        }
        else if (effectName == StringDecoder.DecodeString(312814156)) {
            var stdDevs = ReadSpaceSeparatedFloatArray(effectNode.GetProperty(StringDecoder.DecodeString(312814119)));
            Color color;
            // Black is used only when the attribute key is absent, while a key that is present
            // always goes through ParseColor.
            if (!effectNode.Properties.ContainsKey(StringDecoder.DecodeString(312815045))) {
                color = Color.Black;
            } else {
                color = context.GetPathStyleApplier().ParseColor(effectNode.GetProperty(StringDecoder.DecodeString(312815045)));
            }
            var shadow = new TransformState3();
            shadow.SetHorizontalScaleA(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312813127)), 0f));
            shadow.SetVerticalScaleA(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312813148)), 0f));
            // An empty list gives 0 for both values, and one value is copied to both: "4" gives 4
            // and 4.
            shadow.SetHorizontalScaleB(stdDevs.Length != 0 ? stdDevs[0] : 0f);
            // The nested conditional picks the second value, then the first, then 0: "4 6" gives
            // 6, "4" gives 4, and an empty list gives 0.
            shadow.SetVerticalScaleB(stdDevs.Length > 1 ? stdDevs[1] : stdDevs.Length != 0 ? stdDevs[0] : 0f);
            // The color is rebuilt from its A, R, G and B parts through ArgbColor before it is
            // packed into the int stored as flags.
            shadow.SetFlags(new ArgbColor(color.A, color.R, color.G, color.B).ToArgb());
            shadow.SetOpacity(LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312815059)), 1f));
            filterEffect = shadow;
        }
        else if (effectName == StringDecoder.DecodeString(312814171)) {
            // Uses the same one-or-two-number rule as the shadow branch: "2" gives width 2 and
            // height 2.
            var radius = ReadSpaceSeparatedFloatArray(effectNode.GetProperty(StringDecoder.DecodeString(312814782)));
            var morphology = new BoxMetrics();
            // GetCompositeOperator gives Dilate only for its one keyword, and Erode for null or
            // anything else.
            morphology.SetStyle(GetCompositeOperator(effectNode.GetProperty(StringDecoder.DecodeString(312815093))));
            morphology.SetWidth(radius.Length != 0 ? radius[0] : 0f);
            morphology.SetHeight(radius.Length > 1 ? radius[1] : radius.Length != 0 ? radius[0] : 0f);
            filterEffect = morphology;
        }
        else if (effectName == StringDecoder.DecodeString(312814182)) {
            // Uses the same one-or-two-number rule, so "0.05" gives width and height of 0.05 each.
            var frequency = ReadSpaceSeparatedFloatArray(effectNode.GetProperty(StringDecoder.DecodeString(312814771)));
            var turbulence = new ImageSizeOptions();
            // GetColorInterpolation compares after Trim but keeps case, so the keyword must match
            // exactly.
            turbulence.SetFormat(GetColorInterpolation(effectNode.GetProperty(StringDecoder.DecodeString(312676994))));
            turbulence.SetWidth(frequency.Length != 0 ? frequency[0] : 0f);
            turbulence.SetHeight(frequency.Length > 1 ? frequency[1] : frequency.Length != 0 ? frequency[0] : 0f);
            // Both integer settings are truncated from floats, so "3.0" and "3.9" both give 3.
            turbulence.SetMode((int)LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814687)), 0f));
            turbulence.SetCount((int)LengthConverter.ParseFloatOrDefault(effectNode.GetProperty(StringDecoder.DecodeString(312814700)), 0f));
            // The match ignores case, so any casing of the decoded keyword turns this on, and null
            // turns it off.
            turbulence.SetEnabled(string.Equals(effectNode.GetProperty(StringDecoder.DecodeString(312814691)), StringDecoder.DecodeString(312811596), StringComparison.OrdinalIgnoreCase));
            filterEffect = turbulence;
        }
        else if (effectName == StringDecoder.DecodeString(312814197)) {
            var matrix = new ConvolutionSettings();
            // The type keyword decides how the weights below are meant, with Matrix used for null
            // or unknown types.
            matrix.SetTransform(GetColorMatrix(effectNode.GetProperty(StringDecoder.DecodeString(312676994))));
            // The values list may be empty when the attribute is absent, and its length is not
            // checked against the type.
            matrix.SetWeights(ReadSpaceSeparatedFloatArray(effectNode.GetProperty(StringDecoder.DecodeString(312814705))));
            filterEffect = matrix;
        }
        else if (effectName == StringDecoder.DecodeString(312814081)) {
            var transfer = new NeighborSet();
            transfer.SetFormat(GetFilterInput(effectNode.GetProperty(StringDecoder.DecodeString(312696265)), imgFilter));
            // Every child is turned into a TransferFunction, but only four names are kept, and a
            // later child with the same name replaces an earlier one.
            foreach (KeyValuePair<int, SvgElement2> pair in effectNode.GetChildren()) {
                var function = LoadTransferFunction(pair.Value);
                var functionName = pair.Value.GetSvgName();
                if (functionName == StringDecoder.DecodeString(312814594)) {
                    transfer.SetTop(function);
                } else if (functionName == StringDecoder.DecodeString(312814612)) {
                    transfer.SetRight(function);
                } else if (functionName == StringDecoder.DecodeString(312814630)) {
                    transfer.SetBottom(function);
                } else if (functionName == StringDecoder.DecodeString(312814648)) {
                    transfer.SetLeft(function);
                }
            }
            filterEffect = transfer;
        }

        // Shared settings for every recognized effect, applied after the effect-specific fields.
        if (filterEffect != null) {
            // Reuses the region parsing from the container, so each effect gets its own four
            // margins and units.
            LoadSourceAttributes(effectNode, filterEffect);
            var input = effectNode.GetProperty(StringDecoder.DecodeString(312696265));
            // The primary input becomes SourceGraphic when it is empty, unknown, or names an
            // effect that is not yet in the container.
            filterEffect.SetFormat(GetFilterInput(input, imgFilter));
            // Only effect types that derive from FilterableBase, and whose input named an earlier
            // effect, get linked to that effect here.
            if (filterEffect is FilterableBase filterable && filterEffect.GetFormat() == FilterInput.Filter) {
                filterable.ApplyFilter(input, imgFilter);
            }
            // The same id attribute that RegisterDefinitions uses as a dictionary key is stored
            // here through SetComment.
            filterEffect.SetComment(effectNode.GetProperty(StringDecoder.DecodeString(312677335)));
            filterEffect.SetAlias(effectNode.GetProperty(StringDecoder.DecodeString(312815562)));
        }

        return filterEffect;
    }

    /// <summary>
    /// Loads the region attributes of the node into the layout.
    /// </summary>
    /// <param name="node">The source node.</param>
    /// <param name="layout">The target layout.</param>
    private static void LoadSourceAttributes(SvgElement2 node, IBorderLayout layout) {
        // One out variable is reused for all four sides, and each unit is stored right after its
        // value, before the next call overwrites it.
        BorderLine unit;
        // Values are read through GetParsedProperty, unlike the effect attributes, which use
        // GetProperty.
        layout.SetMarginLeft(ParseMarginValue(node.GetParsedProperty(StringDecoder.DecodeString(312641105)), out unit));
        layout.SetLeftBorder(unit);
        layout.SetMarginTop(ParseMarginValue(node.GetParsedProperty(StringDecoder.DecodeString(312641129)), out unit));
        layout.SetTopBorder(unit);
        layout.SetMarginRight(ParseMarginValue(node.GetParsedProperty(StringDecoder.DecodeString(312703186)), out unit));
        layout.SetRightBorder(unit);
        layout.SetMarginBottom(ParseMarginValue(node.GetParsedProperty(StringDecoder.DecodeString(312702268)), out unit));
        layout.SetBottomBorder(unit);
    }

    /// <summary>
    /// Parses a region value and its unit.
    /// </summary>
    /// <param name="value">The input value.</param>
    /// <param name="unit">The parsed unit.</param>
    /// <returns>The numeric value.</returns>
    private static float ParseMarginValue(string value, out BorderLine unit) {
        // The unit starts as None, so empty input and plain numbers both report None.
        unit = BorderLine.None;
        if (string.IsNullOrEmpty(value)) {
            // Null or empty text yields 0 with no unit.
            return 0f;
        }
        // Trim runs first, so spaces around the value do not shift the marker position.
        value = value.Trim();
        var unitIndex = value.IndexOf(StringDecoder.DecodeString(312693312));
        // The check is > 0, so a marker at index 0 is not treated as a unit, and the whole text is
        // parsed as it is.
        if (unitIndex > 0) {
            unit = BorderLine.Percent;
            // Remove cuts from the marker to the end, so any text after the marker is dropped
            // along with it.
            value = value.Remove(unitIndex);
        }
        // Text that cannot be parsed gets 0f as its fallback.
        return LengthConverter.ParseFloatOrDefault(value, 0f);
    }

    /// <summary>
    /// Gets the filter input for the specified source name.
    /// </summary>
    /// <param name="name">The name of the source.</param>
    /// <param name="imgFilter">The image filter.</param>
    /// <returns>FilterInput.</returns>
    private static FilterInput GetFilterInput(string name, ContainerNode2 imgFilter) {
        // An empty reference means the effect reads the source graphic.
        if (string.IsNullOrEmpty(name)) {
            return FilterInput.SourceGraphic;
        }
        // The six keywords are matched after trimming and lowering, so their casing in the
        // document does not matter.
        var lower = name.Trim().ToLower();
        if (lower == StringDecoder.DecodeString(312815583))
            return FilterInput.SourceGraphic;
        if (lower == StringDecoder.DecodeString(312815595))
            return FilterInput.SourceAlpha;
        if (lower == StringDecoder.DecodeString(312815609))
            return FilterInput.BackgroundImage;
        if (lower == StringDecoder.DecodeString(312815491))
            return FilterInput.BackgroundAlpha;
        if (lower == StringDecoder.DecodeString(312815533))
            return FilterInput.FillPaint;
        if (lower == StringDecoder.DecodeString(312815549))
            return FilterInput.StrokePaint;

        // Named references are looked up with the original, untrimmed text and only among effects
        // already added, so a forward or self reference falls back to SourceGraphic.
        if (imgFilter != null && imgFilter.FindByName(name) != null) {
            return FilterInput.Filter;
        }
        return FilterInput.SourceGraphic;
    }

    /// <summary>
    /// Gets the blend mode.
    /// </summary>
    /// <param name="mode">The input mode.</param>
    /// <returns>BlendMode3.</returns>
    private static BlendMode3 GetBlendMode(string mode) {
        // Unlike the other keyword helpers, null input throws here instead of returning a default.
        if (mode == null) {
            throw new ArgumentNullException(StringDecoder.DecodeString(312815435));
        }
        // The two decoded substrings are removed before comparing, so variants that differ only by
        // those characters map to the same mode.
        var lower = mode.Trim().Replace(StringDecoder.DecodeString(312717449), string.Empty).Replace(StringDecoder.DecodeString(312691584), string.Empty).ToLowerInvariant();
        if (lower == StringDecoder.DecodeString(312695121))
            return BlendMode3.Normal;
        if (lower == StringDecoder.DecodeString(312642097))
            return BlendMode3.Multiply;
        if (lower == StringDecoder.DecodeString(312699353))
            return BlendMode3.Screen;
        if (lower == StringDecoder.DecodeString(312810093))
            return BlendMode3.Overlay;
        if (lower == StringDecoder.DecodeString(312810111))
            return BlendMode3.Darken;
        if (lower == StringDecoder.DecodeString(312810096))
            return BlendMode3.Lighten;
        if (lower == StringDecoder.DecodeString(312815454))
            return BlendMode3.ColorDodge;
        if (lower == StringDecoder.DecodeString(312815471))
            return BlendMode3.ColorBurn;
        if (lower == StringDecoder.DecodeString(312815487))
            return BlendMode3.HardLight;
        if (lower == StringDecoder.DecodeString(312815375))
            return BlendMode3.SoftLight;
        if (lower == StringDecoder.DecodeString(312989691))
            return BlendMode3.Difference;
        if (lower == StringDecoder.DecodeString(312810975))
            return BlendMode3.Exclusion;
        if (lower == StringDecoder.DecodeString(312810991))
            return BlendMode3.Hue;
        if (lower == StringDecoder.DecodeString(312810981))
            return BlendMode3.Saturation;
        if (lower == StringDecoder.DecodeString(312701450))
            return BlendMode3.Color;
        if (lower == StringDecoder.DecodeString(312810994))
            return BlendMode3.Luminosity;

        // Any unrecognized keyword falls back to Normal.
        return BlendMode3.Normal;
    }

    /// <summary>
    /// Gets the edge mode.
    /// </summary>
    /// <param name="mode">The input mode.</param>
    /// <returns>EdgeMode.</returns>
    private static EdgeMode GetEdgeMode(string mode) {
        // Null and unknown names both give None.
        if (mode == null) {
            return EdgeMode.None;
        }
        mode = mode.Trim().ToLowerInvariant();
        // Matching runs against every EdgeMode member name, ignoring case, so a new enum member
        // becomes parseable without changes here.
        foreach (EdgeMode value in Enum.GetValues(typeof(EdgeMode))) {
            if (value.ToString().ToLowerInvariant() == mode) {
                return value;
            }
        }
        return EdgeMode.None;
    }

    /// <summary>
    /// Reads the space separated float array.
    /// </summary>
    /// <param name="str">The input string.</param>
    /// <returns>Float[].</returns>
    private static float[] ReadSpaceSeparatedFloatArray(string str) {
        // Splits on spaces and commas and drops empty pieces, so "1, 2  3" gives [1, 2, 3].
        var splitter = str?.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

        var floats = new List<float>();
        if (splitter == null) {
            // Null input gives an empty array rather than null, so callers can check Length
            // directly.
            return floats.ToArray();
        }

        foreach (var str0 in splitter) {
            var str1 = str0.Trim();
            if (string.IsNullOrEmpty(str1)) {
                continue;
            }

            // Tokens that fail to parse become 0f instead of being skipped, so the count of values
            // is kept.
            floats.Add(LengthConverter.ParseFloatOrDefault(str1, 0f));
        }

        return floats.ToArray();
    }

    /// <summary>
    /// Gets the noise type.
    /// </summary>
    /// <param name="type">The input type.</param>
    /// <returns>ColorInterpolation.</returns>
    private static ColorInterpolation GetColorInterpolation(string type) {
        if (type == null) {
            return ColorInterpolation.Turbulence;
        }
        // The comparison is case-sensitive after Trim, and anything else, including other casings,
        // gives Turbulence.
        if (type.Trim() == StringDecoder.DecodeString(312812343)) {
            return ColorInterpolation.FractalNoise;
        }
        return ColorInterpolation.Turbulence;
    }

    /// <summary>
    /// Gets the morphology operator.
    /// </summary>
    /// <param name="type">The input operator.</param>
    /// <returns>CompositeOperator.</returns>
    private static CompositeOperator GetCompositeOperator(string type) {
        if (type == null) {
            return CompositeOperator.Erode;
        }
        if (type.Trim().ToLowerInvariant() == StringDecoder.DecodeString(312812322)) {
            return CompositeOperator.Dilate;
        }
        return CompositeOperator.Erode;
    }

    /// <summary>
    /// Gets the composite operator type.
    /// </summary>
    /// <param name="type">The input type.</param>
    /// <returns>ColorMatrixType.</returns>
    private static ColorMatrixType GetColorMatrixType(string type) {
        // Null and unknown operators both give Over, the first case listed.
        if (type == null) {
            return ColorMatrixType.Over;
        }
        var lower = type.Trim().ToLowerInvariant();
        if (lower == StringDecoder.DecodeString(312700015))
            return ColorMatrixType.Over;
        if (lower == StringDecoder.DecodeString(312696265))
            return ColorMatrixType.In;
        if (lower == StringDecoder.DecodeString(312812404))
            return ColorMatrixType.Out;
        if (lower == StringDecoder.DecodeString(312812298))
            return ColorMatrixType.Atop;
        if (lower == StringDecoder.DecodeString(312945835))
            return ColorMatrixType.Xor;
        if (lower == StringDecoder.DecodeString(312812289))
            return ColorMatrixType.Arithmetic;

        return ColorMatrixType.Over;
    }

    /// <summary>
    /// Reads the space separated integer array.
    /// </summary>
    /// <param name="str">The input string.</param>
    /// <returns>Int[].</returns>
    private static int[] ReadIntArray(string str) {
        // Reuses the float reader, so the separators and the 0 fallback are the same.
        var floats = ReadSpaceSeparatedFloatArray(str);
        var ints = new int[floats.Length];
        var index = 0;
        foreach (var value in floats) {
            // The cast truncates toward zero: "3.9 -2.5" gives [3, -2].
            ints[index++] = (int)value;
        }
        return ints;
    }

    /// <summary>
    /// Loads the merge nodes of a merge effect.
    /// </summary>
    /// <param name="node">The merge effect node.</param>
    /// <param name="imgFilter">The image filter.</param>
    /// <returns>The merge nodes.</returns>
    private static List<IStyledNode> LoadMergeNodes(SvgElement2 node, ContainerNode2 imgFilter) {
        var nodes = new List<IStyledNode>();
        foreach (KeyValuePair<int, SvgElement2> pair in node.GetChildren()) {
            // Children with any other name are skipped, so the list holds only items of the one
            // expected kind.
            if (pair.Value.GetSvgName() != StringDecoder.DecodeString(312815391)) {
                continue;
            }
            var input = pair.Value.GetProperty(StringDecoder.DecodeString(312696265));
            var mergeNode = new MergeNode();
            // Each item resolves its own input against effects already loaded, with an empty input
            // giving SourceGraphic.
            mergeNode.SetFormat(GetFilterInput(input, imgFilter));
            // ApplyFilter runs for every item, whether or not its input named an earlier effect.
            mergeNode.ApplyFilter(input, imgFilter);
            nodes.Add(mergeNode);
        }
        return nodes;
    }

    /// <summary>
    /// Gets the color matrix type.
    /// </summary>
    /// <param name="type">The input type.</param>
    /// <returns>ColorMatrix2.</returns>
    private static ColorMatrix2 GetColorMatrix(string type) {
        // Null and unknown types both give Matrix.
        if (type == null) {
            return ColorMatrix2.Matrix;
        }
        var lower = type.Trim().ToLowerInvariant();
        if (lower == StringDecoder.DecodeString(312812510))
            return ColorMatrix2.Saturate;
        if (lower == StringDecoder.DecodeString(312815405))
            return ColorMatrix2.HueRotate;
        if (lower == StringDecoder.DecodeString(312815421))
            return ColorMatrix2.LuminanceToAlpha;

        return ColorMatrix2.Matrix;
    }

    /// <summary>
    /// Loads the light source of a lighting effect.
    /// </summary>
    /// <param name="node">The lighting effect node.</param>
    /// <returns>The light source or null.</returns>
    private static BrushStyle LoadBrushStyle(SvgElement2 node) {
        // Only the child keyed 0 is read, and any further children are ignored.
        var light = node.GetChildren()[0];
        if (light == null) {
            // No first child gives a null style, which the two lighting branches store as it is.
            return null;
        }
        var lightName = light.GetSvgName();
        // The first kind reads two numbers into a FloatRange, with each defaulting to 0f.
        if (lightName == StringDecoder.DecodeString(312815300)) {
            var range = new FloatRange();
            range.SetLowerBound(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312701136)), 0f));
            range.SetUpperBound(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312702364)), 0f));
            return range;
        }
        if (lightName == StringDecoder.DecodeString(312815313)) {
            var spacing = new SpacingValues();
            spacing.SetPrimaryValue(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312641105)), 0f));
            spacing.SetSecondaryValue(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312641129)), 0f));
            spacing.SetTertiaryValue(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312641121)), 0f));
            return spacing;
        }
        // The third kind fills eight values into BoxSpacing from eight attributes, each defaulting
        // to 0f.
        if (lightName == StringDecoder.DecodeString(312815356)) {
            var box = new BoxSpacing();
            box.SetPointAX(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312641105)), 0f));
            box.SetPointAY(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312641129)), 0f));
            box.SetPointBX(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312641121)), 0f));
            box.SetPointBY(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312815242)), 0f));
            box.SetPointCX(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312815258)), 0f));
            box.SetPointCY(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312815274)), 0f));
            box.SetPointDX(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312814816)), 0f));
            box.SetPointDY(LengthConverter.ParseFloatOrDefault(light.GetProperty(StringDecoder.DecodeString(312815290)), 0f));
            return box;
        }
        // An unrecognized child name gives null, the same as having no child.
        return null;
    }

    /// <summary>
    /// Loads a component transfer function.
    /// </summary>
    /// <param name="node">The function node.</param>
    /// <returns>TransferFunction.</returns>
    private static TransferFunction LoadTransferFunction(SvgElement2 node) {
        // The type decides which of the attributes below are read, and Identity reads none of
        // them.
        var type = GetToneCurveType(node.GetProperty(StringDecoder.DecodeString(312676994)));
        var function = new TransferFunction();
        function.SetType(type);
        switch (type) {
            case ToneCurveType.Table:
            case ToneCurveType.Discrete:
                {
                    // Both Table and Discrete read the same values list.
                    var values = node.GetProperty(StringDecoder.DecodeString(312815170));
                    // Null or empty values leave the table unset rather than setting an empty
                    // array.
                    if (!string.IsNullOrEmpty(values)) {
                        var parts = values.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        var numbers = new float[parts.Length];
                        for (var i = 0; i < parts.Length; i++) {
                            // float.TryParse leaves 0 in the slot when a piece fails, so "1 x 3"
                            // gives [1, 0, 3].
                            float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
                        }
                        function.SetTableValues(numbers);
                    }
                    break;
                }
            case ToneCurveType.Linear:
                {
                    // Linear reads a slope and an intercept, each defaulting to 0f.
                    function.SetSlope(LengthConverter.ParseFloatOrDefault(node.GetProperty(StringDecoder.DecodeString(312815184)), 0f));
                    function.SetIntercept(LengthConverter.ParseFloatOrDefault(node.GetProperty(StringDecoder.DecodeString(312815204)), 0f));
                    break;
                }
            case ToneCurveType.Gamma:
                {
                    // Gamma reads three numbers, each defaulting to 0f when absent or unparsable.
                    function.SetAmplitude(LengthConverter.ParseFloatOrDefault(node.GetProperty(StringDecoder.DecodeString(312815220)), 0f));
                    function.SetExponent(LengthConverter.ParseFloatOrDefault(node.GetProperty(StringDecoder.DecodeString(312691007)), 0f));
                    function.SetOffset(LengthConverter.ParseFloatOrDefault(node.GetProperty(StringDecoder.DecodeString(312491637)), 0f));
                    break;
                }
        }
        return function;
    }

    /// <summary>
    /// Gets the transfer function type.
    /// </summary>
    /// <param name="type">The input type.</param>
    /// <returns>ToneCurveType.</returns>
    private static ToneCurveType GetToneCurveType(string type) {
        // Null or empty type gives Identity, so a function with no type attribute leaves values
        // unchanged.
        if (string.IsNullOrEmpty(type)) {
            return ToneCurveType.Identity;
        }
        // The text is lowered but not trimmed, so a value with surrounding spaces matches no
        // member and falls back to Identity.
        type = type.ToLowerInvariant();
        var values = Enum.GetValues(typeof(ToneCurveType));
        // Each ToneCurveType member name is compared without regard to case, and the first match
        // is returned.
        for (var i = 0; i < values.Length; i++) {
            var value = (ToneCurveType)values.GetValue(i);
            if (value.ToString().ToLowerInvariant() == type) {
                return value;
            }
        }
        return ToneCurveType.Identity;
    }
}
