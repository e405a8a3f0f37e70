/*
 * Turns a filter configuration node and its children into a FilterGraph of effect objects, and
 * stores that graph in a shared cache under one of the node's properties. RegisterFilterEffect
 * creates the graph, reads its position and size, and caches it. It then hands each child to
 * ParsePrimitive, which picks an effect type from the child's name and fills it from the child's
 * properties through the small Parse helpers. Every recognised effect then gets a shared tail of
 * attributes and input wiring. Inputs that name a result are resolved against the graph being
 * built, so that graph is passed down to every child parse. Children with unknown names give null
 * and are skipped.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Aspose.Rendering.Garmenix.Filters;

internal static class FilterConverter
{
    /// <summary>
    /// Builds one FilterGraph from node g and registers it in filtersCache before any child is
    /// read. Dictionary.Add throws on a key that is already present, so two filters with the same
    /// key property cannot both be registered. drawOptions is only passed on to the child parser,
    /// where it supplies the painter used for color lookups.
    /// </summary>
    public static void RegisterFilterEffect(ConfigNode g, Dictionary<string, FilterGraph> filtersCache, PathConverter4 drawOptions, SizeF renderSize)
    {
        var filterPrimitive = new FilterGraph();
        var id = g.Properties[StringTable.GetString(1522945840)];
        ReadAttributes(g, filterPrimitive);
        // The graph goes into the cache before its effects exist, so an exception from a later
        // child leaves a partly filled graph registered.
        filtersCache.Add(id, filterPrimitive);

        // Reads the children by integer key from 0 to Count-1, so it relies on the children being
        // keyed contiguously from zero. Effects are appended in that order, each one after its own
        // parse has finished.
        for (var i = 0; i < g.GetChildren().Count; i++)
        {
            var filterEffectPrimitive = ParsePrimitive(g.GetChildren()[i], filterPrimitive, drawOptions);
            // Children whose name matches no known effect come back as null and are left out of
            // the graph.
            if (filterEffectPrimitive != null)
                filterPrimitive.GetEffects().Add(filterEffectPrimitive);
        }
    }

    /// <summary>
    /// Maps one child node to an effect object by comparing its name with string-table entries, one
    /// branch per effect type, and each branch reads only that type's own properties. Every
    /// recognised effect then goes through the shared tail at the bottom: position and size, its
    /// input, and two more string properties. A null or unrecognised name returns null, which the
    /// caller skips.
    /// </summary>
    static ITextStyle ParsePrimitive(ConfigNode xmlNode, FilterGraph parentFilter, PathConverter4 drawOptions)
    {
        ITextStyle primitive = null;
        string name = xmlNode.GetName();

        if (name != null)
        {
            if (name == StringTable.GetString(1522560850))
            {
                // Example: a value of "4 2" gives radius X 4 and radius Y 2, while a single "4" is
                // mirrored to both radii. A missing property gives an empty array, and both radii
                // become 0.
                var stdDeviation = ParseFloatArray(xmlNode.GetProperty(StringTable.GetString(1522560540)));
                var radiusX = stdDeviation.Length != 0 ? stdDeviation[0] : 0f;
                var blur = new BlurFilterOptions();
                blur.SetRadiusX(radiusX);
                blur.SetRadiusY(stdDeviation.Length > 1 ? stdDeviation[1] : radiusX);
                // The edge mode is matched by EdgeMode member name. A missing or unmatched value
                // gives EdgeMode.None.
                blur.SetEdgeMode(ParseMorphologyOperator(xmlNode.GetProperty(StringTable.GetString(1522560521))));
                primitive = blur;
            }
            else if (name == StringTable.GetString(1522560841))
            {
                // The color is resolved through the painter's SVG color lookup and stored as a
                // packed ARGB int. The second value defaults to 0 when absent.
                Color floodColor = drawOptions.GetPainter().TryGetSvgColorByName(xmlNode.GetProperty(StringTable.GetString(1522560766)));
                var flood = new StyleSettings();
                flood.SetLevel(floodColor.ToArgb());
                flood.SetWeight(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522560744)), 0f));
                primitive = flood;
            }
            else if (name == StringTable.GetString(1522560831))
            {
                string blendIn = xmlNode.GetProperty(StringTable.GetString(1522560708));
                // This input comes from a different property than the one the shared tail reads,
                // but it is resolved with the same rules. ApplyFilter then receives the raw string
                // whether or not it named a result.
                var blendInput = ParseFilterInput(blendIn, parentFilter);
                var blend = new LayerMaskHolder();
                blend.SetMode(blendInput);
                // ParseFilterType throws ArgumentNullException when this property is missing. A
                // node of this kind without it therefore aborts the whole RegisterFilterEffect
                // call, after the graph has already been cached.
                blend.SetMaskData(ParseFilterType(xmlNode.GetProperty(StringTable.GetString(1522711737))));
                primitive = blend;
                blend.ApplyFilter(blendIn, parentFilter);
            }
            else if (name == StringTable.GetString(1522560769))
            {
                var offset = new FloatPairState();
                // Both offsets default to 0 when their properties are absent.
                offset.SetHorizontalScale(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522561660)), 0f));
                offset.SetVerticalScale(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522561639)), 0f));
                primitive = offset;
            }
            else if (name == StringTable.GetString(1522561014))
            {
                // Follows the same input pattern as the blend branch, then reads a mode and four
                // bounds that each default to 0.
                string compositIn = xmlNode.GetProperty(StringTable.GetString(1522560708));
                var compositInput = ParseFilterInput(compositIn, parentFilter);
                var composit = new LayerEffectSettings();
                composit.SetMode(compositInput);
                composit.SetMask(ParseCompositMode(xmlNode.GetProperty(StringTable.GetString(1522560718))));
                composit.SetLeftBound(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522560703)), 0f));
                composit.SetTopBound(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522560678)), 0f));
                composit.SetRightBound(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522560681)), 0f));
                composit.SetBottomBound(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522560656)), 0f));
                primitive = composit;
                composit.ApplyFilter(compositIn, parentFilter);
            }
            else if (name == StringTable.GetString(1522560992))
            {
                // Carries no properties of its own; only the shared tail below fills it.
                primitive = new TileEffect();
            }
            else if (name == StringTable.GetString(1522560983))
            {
                // Uses the same input pattern again. The two string properties are stored as read,
                // unparsed and possibly null.
                string displacementIn = xmlNode.GetProperty(StringTable.GetString(1522560708));
                var displacementInput = ParseFilterInput(displacementIn, parentFilter);
                var displacementMapEffect = new FontSettings2();
                displacementMapEffect.SetMode(displacementInput);
                displacementMapEffect.SetFontSize(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522689665)), 0f));
                displacementMapEffect.SetFontName2(xmlNode.GetProperty(StringTable.GetString(1522560667)));
                displacementMapEffect.SetFontFamily2(xmlNode.GetProperty(StringTable.GetString(1522559344)));
                primitive = displacementMapEffect;
                displacementMapEffect.ApplyFilter(displacementIn, parentFilter);
            }
            else if (name == StringTable.GetString(1522560813))
            {
                var merge = new ItemCollectionHolder();
                // The items come only from children whose name matches the merge-node entry (see
                // ParseMergeNodes).
                merge.SetItems(ParseMergeNodes(xmlNode, parentFilter));
                primitive = merge;
            }
            else if (name == StringTable.GetString(1522560787))
            {
                var image = new LabelValuePair();
                // Only a raw label string is kept; nothing is parsed or resolved here.
                image.SetLabel(xmlNode.GetProperty(StringTable.GetString(1522718211)));
                primitive = image;
            }
            else if (name == StringTable.GetString(1522560935))
            {
                // ParseKernelUnitLength truncates each value toward zero, so "3.9 3" gives width 3
                // and height 3. Unlike blur, a single value is not mirrored: "3" leaves the height
                // at 0.
                var order = ParseKernelUnitLength(xmlNode.GetProperty(StringTable.GetString(1522559337)));
                var convolve = new ConvolutionFilterSettings();
                convolve.SetKernelWidth(order.Length != 0 ? order[0] : 0);
                convolve.SetKernelHeight(order.Length > 1 ? order[1] : 0);
                convolve.SetKernel(ParseFloatArray(xmlNode.GetProperty(StringTable.GetString(1522559325))));
                convolve.SetBias(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559310)), 0f));
                convolve.SetDivisor(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559292)), 0f));
                // Both offsets are cast to int, so "1.8" becomes 1 and "-1.8" becomes -1.
                convolve.SetOffsetX((int)UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559265)), 0f));
                convolve.SetOffsetY((int)UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559255)), 0f));
                convolve.SetEdge(ParseMorphologyOperator(xmlNode.GetProperty(StringTable.GetString(1522560521))));
                // Preserve-alpha is true only on an exact, case-sensitive match with the table
                // string. A missing property compares as null and gives false.
                convolve.SetPreserveAlpha(xmlNode.GetProperty(StringTable.GetString(1522559237)) == StringTable.GetString(1522945741));
                primitive = convolve;
            }
            else if (name == StringTable.GetString(1522560924))
            {
                var specular = new DrawingState4();
                // The three numbers default to 0. The light comes from the node's first child only
                // (see ParseLightSource).
                specular.SetHorizontalScale(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559473)), 0f));
                specular.SetVerticalScale(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559458)), 0f));
                specular.SetRotation(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559451)), 0f));
                Color specColor = drawOptions.GetPainter().TryGetSvgColorByName(xmlNode.GetProperty(StringTable.GetString(1522559408)));
                specular.SetFlags(specColor.ToArgb());
                specular.SetBrush(ParseLightSource(xmlNode));
                primitive = specular;
            }
            else if (name == StringTable.GetString(1522560975))
            {
                var diffuse = new LayoutState();
                // Follows the same pattern as the specular branch with two numbers, a
                // painter-resolved color and the first child's light.
                diffuse.SetPositionX(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559473)), 0f));
                diffuse.SetPositionY(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559407)), 0f));
                Color diffColor = drawOptions.GetPainter().TryGetSvgColorByName(xmlNode.GetProperty(StringTable.GetString(1522559408)));
                diffuse.SetIndex(diffColor.ToArgb());
                diffuse.SetOwner(ParseLightSource(xmlNode));
                primitive = diffuse;
            }
            else if (name == StringTable.GetString(1522560631))
            {
                var std = ParseFloatArray(xmlNode.GetProperty(StringTable.GetString(1522560540)));
                Color dropShadowColor;
                // Black is used only when the color property is absent. A present value, even one
                // the painter cannot resolve, goes through TryGetSvgColorByName.
                if (!xmlNode.Properties.ContainsKey(StringTable.GetString(1522560766)))
                {
                    dropShadowColor = Color.Black;
                }
                else
                {
                    dropShadowColor = drawOptions.GetPainter().TryGetSvgColorByName(xmlNode.GetProperty(StringTable.GetString(1522560766)));
                }
                var dropShadow = new BlurSettings();
                dropShadow.SetShiftX(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522561660)), 0f));
                dropShadow.SetShiftY(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522561639)), 0f));
                dropShadow.SetSpreadX(std.Length != 0 ? std[0] : 0f);
                // Y falls back to X when only one deviation is given: "3" gives 3 by 3, "3 5"
                // gives 3 by 5, and nothing gives 0 by 0.
                dropShadow.SetSpreadY(std.Length > 1 ? std[1] : std.Length != 0 ? std[0] : 0f);
                // The color is repacked from its four channels through ArgbColor before it is
                // stored as an int.
                dropShadow.SetPasses(new ArgbColor(dropShadowColor.A, dropShadowColor.R, dropShadowColor.G, dropShadowColor.B).ToArgb());
                // Opacity defaults to 1 here, unlike the 0 default used for every other numeric
                // property in this method.
                dropShadow.SetOpacity(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522560744)), 1f));
                primitive = dropShadow;
            }
            else if (name == StringTable.GetString(1522560608))
            {
                var radii = ParseFloatArray(xmlNode.GetProperty(StringTable.GetString(1522559365)));
                var morphology = new PositionedElement2();
                // Only one table string selects Dilate; anything else, including a missing value,
                // gives Erode.
                morphology.SetTarget(ParseOperator(xmlNode.GetProperty(StringTable.GetString(1522560718))));
                morphology.SetOffsetX2(radii.Length != 0 ? radii[0] : 0f);
                // The radii mirror like the drop-shadow deviation: one value applies to both axes.
                morphology.SetOffsetY2(radii.Length > 1 ? radii[1] : radii.Length != 0 ? radii[0] : 0f);
                primitive = morphology;
            }
            else if (name == StringTable.GetString(1522560605))
            {
                var frequency = ParseFloatArray(xmlNode.GetProperty(StringTable.GetString(1522559368)));
                var turbulence = new MorphologyEffect();
                turbulence.SetOperator(ParseTurbulenceType(xmlNode.GetProperty(StringTable.GetString(1522945549))));
                turbulence.SetBaseFrequencyX(frequency.Length != 0 ? frequency[0] : 0f);
                // The base frequency mirrors a single value to Y, the same way the radii do.
                turbulence.SetBaseFrequencyY(frequency.Length > 1 ? frequency[1] : frequency.Length != 0 ? frequency[0] : 0f);
                // Octaves and seed are truncated to int, so "2.9" becomes 2.
                turbulence.SetOctaves((int)UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559076)), 0f));
                turbulence.SetSeed((int)UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559063)), 0f));
                // Unlike preserve-alpha above, this comparison is ordinal and ignores case.
                turbulence.SetStitchTiles(string.Equals(xmlNode.GetProperty(StringTable.GetString(1522559064)), StringTable.GetString(1522562167),
                    System.StringComparison.OrdinalIgnoreCase));
                primitive = turbulence;
            }
            else if (name == StringTable.GetString(1522560590))
            {
                var colorMatrix = new ProcessingState();
                colorMatrix.SetTransform(ParseColorMatrixType(xmlNode.GetProperty(StringTable.GetString(1522945549))));
                // The values are parsed as one flat list with no check of their count against the
                // chosen type.
                colorMatrix.SetValues(ParseFloatArray(xmlNode.GetProperty(StringTable.GetString(1522559050))));
                primitive = colorMatrix;
            }
            else if (name == StringTable.GetString(1522560570))
            {
                var transfer = new BorderSet2();
                // The shared tail reads this same property again and overwrites the input set
                // here.
                transfer.SetFilterInput(ParseFilterInput(xmlNode.GetProperty(StringTable.GetString(1522925894)), parentFilter));
                foreach (KeyValuePair<int, ConfigNode> child in xmlNode.GetChildren())
                {
                    // Every child is turned into a function, even one whose name matches none of
                    // the four edges. Only matching children are stored, and a later child with
                    // the same name replaces an earlier one.
                    var component = ParseComponentFunc(child.Value);
                    string childName = child.Value.GetName();
                    if (childName == StringTable.GetString(1522559033))
                        transfer.SetTopEdge(component);
                    else if (childName == StringTable.GetString(1522559023))
                        transfer.SetRightEdge(component);
                    else if (childName == StringTable.GetString(1522559005))
                        transfer.SetBottomEdge(component);
                    else if (childName == StringTable.GetString(1522558979))
                        transfer.SetLeftEdge(component);
                }
                primitive = transfer;
            }
        }

        if (primitive != null)
        {
            // This is the shared tail for every recognised effect: position and size, the input,
            // and two raw string properties.
            ReadAttributes(xmlNode, primitive);
            string inName = xmlNode.GetProperty(StringTable.GetString(1522925894));
            // This overwrites any input that was stored through SetFilterInput inside a branch.
            primitive.SetFilterInput(ParseFilterInput(inName, parentFilter));
            var filterable = primitive as FilterableEntry;
            // ApplyFilter runs only for effects that derive from FilterableEntry and whose input
            // resolved to a named result in the graph. Built-in names and unknown references
            // resolve to other values and skip it.
            if (filterable != null && primitive.GetFilterInput() == FilterInput.Filter)
            {
                filterable.ApplyFilter(inName, parentFilter);
            }
            // This reads the same property key that RegisterFilterEffect uses as the cache key.
            primitive.SetFontFamily(xmlNode.GetProperty(StringTable.GetString(1522945840)));
            primitive.SetFontName(xmlNode.GetProperty(StringTable.GetString(1522559217)));
        }
        
        return primitive;
    }

    /// <summary>
    /// Reads four inherited properties into offset X, offset Y, width and height, each with its own
    /// unit. One unitType variable is reused for all four, so each unit setter has to run right
    /// after its own value is parsed. A missing value gives 0 in Point units.
    /// </summary>
    private static void ReadAttributes(ConfigNode node, FilterElementBase element)
    {
        GarmenixUnitType unitType = GarmenixUnitType.Point;
        element.SetOffsetX(ParseUnitValue(node.GetInheritedProperty(StringTable.GetString(1523047070)), out unitType));
        element.SetXUnit(unitType);
        element.SetOffsetY(ParseUnitValue(node.GetInheritedProperty(StringTable.GetString(1523047046)), out unitType));
        element.SetYUnit(unitType);
        element.SetWidth(ParseUnitValue(node.GetInheritedProperty(StringTable.GetString(1522934845)), out unitType));
        element.SetWidthUnit(unitType);
        element.SetHeight(ParseUnitValue(node.GetInheritedProperty(StringTable.GetString(1522935915)), out unitType));
        element.SetHeightUnit(unitType);
    }

    /// <summary>
    /// Splits a length into its number and unit, with Point as the default unit. Null or empty
    /// input gives 0 in Point units.
    /// </summary>
    private static float ParseUnitValue(string value, out GarmenixUnitType unitType)
    {
        unitType = GarmenixUnitType.Point;
        if (string.IsNullOrEmpty(value))
            return 0f;

        value = value.Trim();
        int percentIndex = value.IndexOf(StringTable.GetString(1522929370));
        // A marker found at index 0 is not treated as a unit, and the whole string is then parsed
        // as is. Example: a marker at index 2 drops everything from index 2 on, including any
        // trailing text, and sets Percent.
        if (percentIndex > 0)
        {
            unitType = GarmenixUnitType.Percent;
            value = value.Remove(percentIndex);
        }

        return UnitConverter.ParseOrDefault(value, 0f);
    }

    /// <summary>
    /// Built-in input names are compared after trimming and ToLower, which uses the current
    /// culture, while the graph lookup uses the original, untrimmed string. Null, empty and
    /// unmatched names, including references to results not found in the graph, all give
    /// SourceGraphic.
    /// </summary>
    private static FilterInput ParseFilterInput(string value, FilterGraph filters)
    {
        if (string.IsNullOrEmpty(value))
            return FilterInput.SourceGraphic;

        string normalized = value.Trim().ToLower();
        if (normalized == StringTable.GetString(1522559204))
            return FilterInput.SourceGraphic;
        if (normalized == StringTable.GetString(1522559184))
            return FilterInput.SourceAlpha;
        if (normalized == StringTable.GetString(1522559170))
            return FilterInput.BackgroundImage;
        if (normalized == StringTable.GetString(1522559160))
            return FilterInput.BackgroundAlpha;
        if (normalized == StringTable.GetString(1522559126))
            return FilterInput.FillPaint;
        if (normalized == StringTable.GetString(1522559110))
            return FilterInput.StrokePaint;

        if (filters != null && filters.FindResult(value) != null)
            return FilterInput.Filter;

        return FilterInput.SourceGraphic;
    }

    /// <summary>
    /// Matches the trimmed value against the names of every EdgeMode member, ignoring case. Null or
    /// no match gives EdgeMode.None.
    /// </summary>
    private static EdgeMode ParseMorphologyOperator(string str)
    {
        if (str == null)
            return EdgeMode.None;

        str = str.Trim().ToLowerInvariant();

        foreach (var item in System.Enum.GetValues(typeof(EdgeMode)))
        {
            if (item.ToString().ToLowerInvariant() == str)
                return (EdgeMode)item;
        }

        return EdgeMode.None;
    }

    /// <summary>
    /// Splits on spaces and commas with empty entries removed, and parses each token through
    /// UnitConverter.ParseOrDefault with a default of 0. Example: "2, 3" gives [2, 3]. Null input
    /// gives an empty array rather than null, so callers can test Length directly.
    /// </summary>
    private static float[] ParseFloatArray(string str)
    {
        string[] parts = str?.Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        var result = new System.Collections.Generic.List<float>();

        foreach (var part in parts ?? new string[0])
        {
            var trimmed = part.Trim();
            // A token that holds only other whitespace, such as a tab, becomes empty after
            // trimming and is dropped.
            if (trimmed != string.Empty)
            {
                result.Add(UnitConverter.ParseOrDefault(trimmed, 0f));
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Only a trimmed, case-sensitive match with the table string gives FractalNoise. Null and
    /// anything else give Turbulence.
    /// </summary>
    private static MorphologyOperator ParseTurbulenceType(string str)
    {
        if (str == null)
            return MorphologyOperator.Turbulence;
        
        if (str.Trim() == StringTable.GetString(1522562828))
            return MorphologyOperator.FractalNoise;

        return MorphologyOperator.Turbulence;
    }

    private static CompositeOperator ParseOperator(string str)
    {
        if (str == null)
            return CompositeOperator.Erode;

        // This comparison ignores case, unlike ParseTurbulenceType.
        if (str.Trim().ToLowerInvariant() == StringTable.GetString(1522562841))
            return CompositeOperator.Dilate;

        return CompositeOperator.Erode;
    }

    /// <summary>
    /// Compares the trimmed, lower-cased value with six table strings. Null or an unknown value
    /// gives Over.
    /// </summary>
    private static CompositeOperator2 ParseCompositMode(string str)
    {
        if (str == null)
            return CompositeOperator2.Over;

        var normalized = str.Trim().ToLowerInvariant();
        if (normalized == StringTable.GetString(1522938040))
            return CompositeOperator2.Over;
        if (normalized == StringTable.GetString(1522925894))
            return CompositeOperator2.In;
        if (normalized == StringTable.GetString(1522562895))
            return CompositeOperator2.Out;
        if (normalized == StringTable.GetString(1522562865))
            return CompositeOperator2.Atop;
        if (normalized == StringTable.GetString(1522691331))
            return CompositeOperator2.Xor;
        if (normalized == StringTable.GetString(1522562874))
            return CompositeOperator2.Arithmetic;

        return CompositeOperator2.Over;
    }

    /// <summary>
    /// Throws on null instead of defaulting. The two table substrings are removed before
    /// lower-casing, so the match ignores both of them and case. An unknown value gives Normal.
    /// </summary>
    private static BlendMode2 ParseFilterType(string str)
    {
        if (str == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522559856));

        var normalized = str.Trim().Replace(StringTable.GetString(1522985990), string.Empty).Replace(StringTable.GetString(1522931482), string.Empty).ToLowerInvariant();
        if (normalized == StringTable.GetString(1522927038))
            return BlendMode2.Normal;
        if (normalized == StringTable.GetString(1523044670))
            return BlendMode2.Multiply;
        if (normalized == StringTable.GetString(1522939190))
            return BlendMode2.Screen;
        if (normalized == StringTable.GetString(1522564694))
            return BlendMode2.Overlay;
        if (normalized == StringTable.GetString(1522564676))
            return BlendMode2.Darken;
        if (normalized == StringTable.GetString(1522564683))
            return BlendMode2.Lighten;
        if (normalized == StringTable.GetString(1522559845))
            return BlendMode2.ColorDodge;
        if (normalized == StringTable.GetString(1522559828))
            return BlendMode2.ColorBurn;
        if (normalized == StringTable.GetString(1522559812))
            return BlendMode2.HardLight;
        if (normalized == StringTable.GetString(1522559796))
            return BlendMode2.SoftLight;
        if (normalized == StringTable.GetString(1522696620))
            return BlendMode2.Difference;
        if (normalized == StringTable.GetString(1522564836))
            return BlendMode2.Exclusion;
        if (normalized == StringTable.GetString(1522564820))
            return BlendMode2.Hue;
        if (normalized == StringTable.GetString(1522564830))
            return BlendMode2.Saturation;
        if (normalized == StringTable.GetString(1522937477))
            return BlendMode2.Color;
        if (normalized == StringTable.GetString(1522564809))
            return BlendMode2.Luminosity;

        return BlendMode2.Normal;
    }

    /// <summary>
    /// Reuses ParseFloatArray and truncates each value toward zero: "3.7 2.2" gives [3, 2].
    /// </summary>
    private static int[] ParseKernelUnitLength(string str)
    {
        var arr = ParseFloatArray(str);
        var result = new int[arr.Length];
        int i = 0;
        foreach (var val in arr) result[i++] = (int)val;
        return result;
    }

    /// <summary>
    /// Keeps only children whose name matches one table entry and ignores the rest. Each merge node
    /// gets its input resolved, and ApplyFilter is called on it whatever that input resolved to,
    /// unlike the conditional call in ParsePrimitive.
    /// </summary>
    private static List<ITextStyle> ParseMergeNodes(ConfigNode xmlNode, FilterGraph parentFilter)
    {
        var list = new List<ITextStyle>();
        foreach (var child in xmlNode.GetChildren())
        {
            if (child.Value.GetName() == StringTable.GetString(1522559780))
            {
                string inId = child.Value.GetProperty(StringTable.GetString(1522925894));
                var node = new MergeNode();
                node.SetFilterInput(ParseFilterInput(inId, parentFilter));
                node.ApplyFilter(inId, parentFilter);
                list.Add(node);
            }
        }
        return list;
    }

    /// <summary>
    /// Three table strings map to specific channels after trimming and lower-casing. Null or
    /// anything else gives Matrix.
    /// </summary>
    private static ColorChannel ParseColorMatrixType(string str)
    {
        if (str == null)
            return ColorChannel.Matrix;

        var normalized = str.Trim().ToLowerInvariant();
        if (normalized == StringTable.GetString(1522562277))
            return ColorChannel.Saturate;
        if (normalized == StringTable.GetString(1522559766))
            return ColorChannel.HueRotate;
        if (normalized == StringTable.GetString(1522559750))
            return ColorChannel.LuminanceToAlpha;

        return ColorChannel.Matrix;
    }

    /// <summary>
    /// Examines only the child at key 0 and builds one of three light objects from its name. Any
    /// other name gives null. The point and spot lights read the same first three property keys.
    /// </summary>
    private static EffectBase2 ParseLightSource(ConfigNode xmlNode)
    {
        ConfigNode light = xmlNode.GetChildren()[0];
        if (light == null)
            return null;

        string lightName = light.GetName();
        if (lightName == StringTable.GetString(1522559999))
        {
            var distant = new FloatPoint2();
            distant.SetX(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522936895)), 0f));
            distant.SetY(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522936075)), 0f));
            return distant;
        }

        if (lightName == StringTable.GetString(1522559978))
        {
            var point = new OffsetSettings();
            point.SetHorizontal(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1523047070)), 0f));
            point.SetVertical(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1523047046)), 0f));
            point.SetDepth(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1523047054)), 0f));
            return point;
        }

        if (lightName == StringTable.GetString(1522559943))
        {
            var spot = new EdgeInsets();
            spot.SetLeft(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1523047070)), 0f));
            spot.SetTop(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1523047046)), 0f));
            spot.SetRight(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1523047054)), 0f));
            spot.SetBottom(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522559921)), 0f));
            spot.SetInnerLeft(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522559905)), 0f));
            spot.SetInnerTop(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522559889)), 0f));
            spot.SetInnerRight(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522559451)), 0f));
            spot.SetInnerBottom(UnitConverter.ParseOrDefault(light.GetProperty(StringTable.GetString(1522559873)), 0f));
            return spot;
        }

        return null;
    }

    /// <summary>
    /// Builds one transfer function from a child node. The type decides which properties are read;
    /// any type without a case here, Identity included, keeps only its type.
    /// </summary>
    private static ComponentTransferFunction ParseComponentFunc(ConfigNode xmlNode)
    {
        ComponentTransferType transferType = ParseTransferTypeValue(xmlNode.GetProperty(StringTable.GetString(1522945549)));
        var component = new ComponentTransferFunction();
        component.SetTransferType(transferType);
        switch (transferType)
        {
            case ComponentTransferType.Table:
            case ComponentTransferType.Discrete:
                string tableValuesStr = xmlNode.GetProperty(StringTable.GetString(1522559609));
                // A missing or empty property leaves the table values unset.
                if (!string.IsNullOrEmpty(tableValuesStr))
                {
                    string[] parts = tableValuesStr.Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    float[] values = new float[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        // TryParse writes 0 into a slot it cannot parse, so "1 x 3" gives [1, 0,
                        // 3].
                        float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
                    }
                    component.SetTableValues(values);
                }
                break;
            case ComponentTransferType.Linear:
                component.SetAmplitude(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559595)), 0f));
                component.SetExponent(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559583)), 0f));
                break;
            // This case sets offset, slope and intercept, all defaulting to 0.
            case ComponentTransferType.Gamma:
                component.SetOffset(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522559567)), 0f));
                component.SetSlope(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522931568)), 0f));
                component.SetIntercept(UnitConverter.ParseOrDefault(xmlNode.GetProperty(StringTable.GetString(1522900338)), 0f));
                break;
        }
        
        return component;
    }
    
    /// <summary>
    /// Matches ComponentTransferType member names ignoring case but without trimming, so a value
    /// padded with spaces falls back to Identity. Null or empty input also gives Identity.
    /// </summary>
    private static ComponentTransferType ParseTransferTypeValue(string typeStr)
    {
        if (string.IsNullOrEmpty(typeStr))
        {
            return ComponentTransferType.Identity;
        }

        typeStr = typeStr.ToLowerInvariant();

        System.Array enumValues = System.Enum.GetValues(typeof(ComponentTransferType));
        for (int i = 0; i < enumValues.Length; i++)
        {
            ComponentTransferType val = (ComponentTransferType)enumValues.GetValue(i);
            if (val.ToString().ToLowerInvariant() == typeStr)
            {
                return val;
            }
        }
        return ComponentTransferType.Identity;
    }
}
