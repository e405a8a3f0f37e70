/*
 * Turns a FilterGraph and its filter elements into indented, multi-line text, with the fixed text
 * pieces read from StringTable by numeric id. Serialize writes a header line for the graph, passes
 * each element from GetFilters to AppendFilterElementsInfo, and ends with a footer line.
 * AppendFilterElementsInfo picks a writer for each element by a chain of type tests. Most writers
 * begin with their own opening entry, add the shared attributes from GarmenixFilterIoToString or
 * GarmenixFilterBaseToString, then add their own attributes, each closed by the same terminator
 * entry. The component transfer, lighting and merge writers take a tab count and return text that
 * spans several lines. All methods are static and keep no state between calls.
 */
using System;
using System.Globalization;
using System.Text;
using Aspose.Rendering.Garmenix.Filters;

/// <summary>
/// Static helpers only; nothing is cached, so each Serialize call builds its text from scratch and
/// the same graph always yields the same text, apart from values formatted with the current
/// culture.
/// </summary>
internal sealed class FilterGraphSerializer
{
    /// <summary>
    /// Converts a filter object to a string.
    /// </summary>
    public static string Serialize(FilterGraph garmenixFilter, int splitterCount, int needTabs)
    {
        StringBuilder text = new StringBuilder();
        // Indenting is counted in tabs. With needTabs = 0, the header and footer get one tab. Each
        // element line gets three, because writers receive needTabs + 2 and
        // AppendFilterElementsInfo adds one more.
        string needTabsString = new String('\t', needTabs + 1);

        // The header is written first and ends with a line break, so the first element line starts
        // on a fresh line.
        AppendFilterInfo(text, garmenixFilter, splitterCount, needTabs);

        // Elements are written in the order GetFilters yields them. A null entry writes nothing,
        // because AppendFilterElementsInfo returns before writing its indent.
        foreach (ITextStyle filter in garmenixFilter.GetFilters())
        {
            AppendFilterElementsInfo(filter, text, needTabs + 2);
        }

        // The footer uses the header's indent, so the two lines enclose the element lines.
        text.AppendLine(needTabsString + StringTable.GetString(1522564239));

        return text.ToString();
    }

    private static void AppendFilterInfo(StringBuilder currentText, FilterGraph garmenixFilter, int splitterCount, int needTabs)
    {
        // One tab deeper than needTabs, matching the footer that Serialize writes.
        string needTabsString = new String('\t', needTabs + 1);

        // The splitter count is always written. The four position and size attributes after it are
        // optional.
        currentText.Append(String.Format(StringTable.GetString(1522564991), needTabsString, splitterCount));

        // Each of the four attributes follows one pattern: it is skipped at zero, and otherwise
        // formatted with its value and a suffix. The suffix is the percent entry when its unit is
        // Percent and empty for any other unit. A width of 50 in Percent gets the percent entry;
        // 50 in another unit gets no suffix.
        if (garmenixFilter.GetOffsetX() != 0)
        {
            string unit = (garmenixFilter.GetXUnit() == GarmenixUnitType.Percent) ? StringTable.GetString(1522929370) : String.Empty;
            currentText.Append(String.Format(StringTable.GetString(1522564945), garmenixFilter.GetOffsetX(), unit));
        }

        if (garmenixFilter.GetOffsetY() != 0)
        {
            string unit = (garmenixFilter.GetYUnit() == GarmenixUnitType.Percent) ? StringTable.GetString(1522929370) : String.Empty;
            currentText.Append(String.Format(StringTable.GetString(1522564931), garmenixFilter.GetOffsetY(), unit));
        }

        if (garmenixFilter.GetWidth() != 0)
        {
            string unit = (garmenixFilter.GetWidthUnit() == GarmenixUnitType.Percent) ? StringTable.GetString(1522929370) : String.Empty;
            currentText.Append(String.Format(StringTable.GetString(1522564925), garmenixFilter.GetWidth(), unit));
        }

        if (garmenixFilter.GetHeight() != 0)
        {
            string unit = (garmenixFilter.GetHeightUnit() == GarmenixUnitType.Percent) ? StringTable.GetString(1522929370) : String.Empty;
            currentText.Append(String.Format(StringTable.GetString(1522564907), garmenixFilter.GetHeight(), unit));
        }
            
        // This line break is what lets the first element line start on its own line.
        currentText.AppendLine(StringTable.GetString(1522931391));
    }

    private static void AppendFilterElementsInfo(ITextStyle filter, StringBuilder text, int needTabs)
    {
        // A null element adds nothing at all, not even an indent.
        if (filter == null)
        {
            return;
        }

        // The count is raised once here, and that raised value goes to the nested writers. Their
        // closing lines therefore line up with this element's opening indent.
        needTabs += 1;
        string needTabsString = new String('\t', needTabs);
        LayerMaskHolder blend;
        ProcessingState colorMatrix;
        BorderSet2 componentTransfer;
        LayerEffectSettings composite;
        ConvolutionFilterSettings convolveMatrix;
        LayoutState diffuseLighting;
        FontSettings2 fontSettings;
        BlurSettings dropShadow;
        StyleSettings flood;
        BlurFilterOptions gaussianBlur;
        LabelValuePair image;
        ItemCollectionHolder merge;
        PositionedElement2 turbulence;
        FloatPairState offset;
        DrawingState4 specularLighting;
        TileEffect tile;
        MorphologyEffect morphology;

        // The type tests run top to bottom and the first match wins. If one listed type derives
        // from another listed later, reordering the tests changes which writer handles it.
        if ((blend = (filter as LayerMaskHolder)) != null)
        {
            text.AppendLine(needTabsString + GarmenixBlendToString(blend));
        }
        else if ((colorMatrix = (filter as ProcessingState)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeColorMatrixToString(colorMatrix));
        }
        else if ((componentTransfer = (filter as BorderSet2)) != null)
        {
            // Append rather than AppendLine, because the component transfer text already ends with
            // a line break after its closing line.
            text.Append(needTabsString + GarmenixFeComponentTransferToString(componentTransfer, needTabs));
        }
        else if ((composite = (filter as LayerEffectSettings)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeCompositeToString(composite));
        }
        else if ((convolveMatrix = (filter as ConvolutionFilterSettings)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeConvolveMatrixToString(convolveMatrix));
        }
        else if ((diffuseLighting = (filter as LayoutState)) != null)
        {
            // The diffuse lighting, merge and specular lighting writers return several lines. The
            // last line, their closing entry at this indent, has no break, and AppendLine supplies
            // it.
            text.AppendLine(needTabsString + GarmenixFeDiffuseLightingToString(diffuseLighting, needTabs));
        }
        else if ((fontSettings = (filter as FontSettings2)) != null)
        {
            text.AppendLine(needTabsString + FontSettingsToString(fontSettings));
        }
        else if ((dropShadow = (filter as BlurSettings)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeDropShadowToString(dropShadow));
        }
        else if ((flood = (filter as StyleSettings)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeFloodToString(flood));
        }
        else if ((gaussianBlur = (filter as BlurFilterOptions)) != null)
        {
            text.AppendLine(needTabsString + GarmenixGaussianBlurToString(gaussianBlur));
        }
        else if ((image = (filter as LabelValuePair)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeImageToString(image));
        }
        else if ((merge = (filter as ItemCollectionHolder)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeMergeToString(merge, needTabs));
        }
        else if ((turbulence = (filter as PositionedElement2)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeTurbulenceToString(turbulence));
        }
        else if ((offset = (filter as FloatPairState)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeOffsetToString(offset));
        }
        else if ((specularLighting = (filter as DrawingState4)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeSpecularLightingToString(specularLighting, needTabs));
        }
        else if ((tile = (filter as TileEffect)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeTileToString(tile));
        }
        else if ((morphology = (filter as MorphologyEffect)) != null)
        {
            text.AppendLine(needTabsString + GarmenixFeMorphologyToString(morphology));
        }
        else
        {
            // Any other element type is written as a fallback entry followed by its runtime type
            // name. This keeps an element that no writer handles visible in the output.
            text.AppendLine(needTabsString + StringTable.GetString(1522564864) + filter.GetType().Name);
        }
    }

    private static string GarmenixFilterIoToString(SizedFilter filter, bool shortVariant)
    {
        // Null yields an empty string, which callers concatenate without effect.
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder();

        // The font family and font name attributes are written only when non-empty. Every
        // attribute in this file is closed by the same terminator entry.
        if (!String.IsNullOrEmpty(filter.GetFontFamily()))
        {
            text.Append(StringTable.GetString(1522565092) + filter.GetFontFamily() + StringTable.GetString(1522944746));
        }

        FilterInput filterResultType;
        string input;
        // Only a FilterableEntry can point at another filter, so the linked-filter branch below is
        // never taken for other SizedFilter types.
        FilterableEntry filterableEntry = filter as FilterableEntry;

        // The input text is the linked filter's GetFontName when GetFilterInput is Filter and a
        // linked filter exists; otherwise it is the enum name. With shortVariant false, an input
        // equal to the enum's default is left out. With shortVariant true, the enum name is
        // written even for the default.
        if (filter.GetFilterInput() != FilterInput.Filter || filterableEntry == null || filterableEntry.GetFilter() == null)
        {
            if (shortVariant || filter.GetFilterInput() != default(FilterInput))
            {
                filterResultType = filter.GetFilterInput();
                input = filterResultType.ToString();
            }
            else
            {
                input = String.Empty;
            }
        }
        else
        {
            input = filterableEntry.GetFilter().GetFontName();
        }

        // For strings, != compares contents, so the attribute is skipped only when the branch
        // above chose the empty string.
        if (input != String.Empty)
        {
            text.Append(StringTable.GetString(1522565096) + input + StringTable.GetString(1522944746));
        }

        if (!String.IsNullOrEmpty(filter.GetFontName()))
        {
            text.Append(StringTable.GetString(1522565084) + filter.GetFontName() + StringTable.GetString(1522944746));
        }

        // Offsets and sizes are skipped at zero. They are formatted with plain ToString, so they
        // follow the current culture. UnitToString adds the percent suffix only for Percent units.
        if (filter.GetOffsetX() != 0)
        {
            text.Append(StringTable.GetString(1522565068) + filter.GetOffsetX().ToString() + UnitToString(filter.GetXUnit()) + StringTable.GetString(1522944746));
        }

        if (filter.GetOffsetY() != 0)
        {
            text.Append(StringTable.GetString(1522565041) + filter.GetOffsetY().ToString() + UnitToString(filter.GetYUnit()) + StringTable.GetString(1522944746));
        }

        if (filter.GetWidth() != 0)
        {
            text.Append(StringTable.GetString(1522565050) + filter.GetWidth().ToString() + UnitToString(filter.GetWidthUnit()) + StringTable.GetString(1522944746));
        }

        if (filter.GetHeight() != 0)
        {
            text.Append(StringTable.GetString(1522565035) + filter.GetHeight().ToString() + UnitToString(filter.GetHeightUnit()) + StringTable.GetString(1522944746));
        }

        return text.ToString();
    }

    private static string GarmenixFilterBaseToString(FilterableEntry filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder();

        // The shared attributes use shortVariant true here, so base-derived filters always carry
        // their first input.
        text.Append(GarmenixFilterIoToString(filter, true));

        FilterInput filterResultType;
        string str;

        // The second input comes from GetMode and follows the same rule as the first: the linked
        // filter's GetFontName when the mode is Filter and a linked filter exists, else the enum
        // name.
        if (filter.GetMode() != FilterInput.Filter || filter.GetFilter() == null)
        {
            filterResultType = filter.GetMode();
            str = filterResultType.ToString();
        }
        else
        {
            str = filter.GetFilter().GetFontName();
        }

        // Unlike the optional attributes, the second input is written unconditionally, including
        // the enum default.
        text.Append(StringTable.GetString(1522565019) + str + StringTable.GetString(1522944746));

        return text.ToString();
    }

    private static string GarmenixBlendToString(LayerMaskHolder filter)
    {
        // The result is the opening entry, the base attributes, and then the blend mode from
        // GetMaskData wrapped in its own attribute entry and closing entry.
        string baseText = GarmenixFilterBaseToString(filter);
        string mode = GarmenixModeToString(filter.GetMaskData());

        return StringTable.GetString(1522565006) + baseText + StringTable.GetString(1522564735) + mode + StringTable.GetString(1522564717);
    }

    /// <summary>
    /// Each blend mode maps to its own table entry. Any value outside the listed cases falls back
    /// to the same entry as Normal.
    /// </summary>
    private static string GarmenixModeToString(BlendMode2 garmenixBlendMode)
    {
        switch (garmenixBlendMode)
        {
            case BlendMode2.Normal:
                return StringTable.GetString(1522927038);

            case BlendMode2.Multiply:
                return StringTable.GetString(1523044670);

            case BlendMode2.Screen:
                return StringTable.GetString(1522939190);

            case BlendMode2.Overlay:
                return StringTable.GetString(1522564694);

            case BlendMode2.Darken:
                return StringTable.GetString(1522564676);

            case BlendMode2.Lighten:
                return StringTable.GetString(1522564683);

            case BlendMode2.ColorDodge:
                return StringTable.GetString(1522564665);

            case BlendMode2.ColorBurn:
                return StringTable.GetString(1522564651);

            case BlendMode2.HardLight:
                return StringTable.GetString(1522564634);

            case BlendMode2.SoftLight:
                return StringTable.GetString(1522564853);

            case BlendMode2.Difference:
                return StringTable.GetString(1522696620);

            case BlendMode2.Exclusion:
                return StringTable.GetString(1522564836);

            case BlendMode2.Hue:
                return StringTable.GetString(1522564820);

            case BlendMode2.Saturation:
                return StringTable.GetString(1522564830);

            case BlendMode2.Color:
                return StringTable.GetString(1522937477);

            case BlendMode2.Luminosity:
                return StringTable.GetString(1522564809);

            default:
                return StringTable.GetString(1522927038);
        }
    }

    private static string GarmenixFeColorMatrixToString(ProcessingState filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        // Color matrix output starts with its opening entry. It then adds the base attributes, so
        // both inputs appear.
        StringBuilder text = new StringBuilder(StringTable.GetString(1522564792));

        text.Append(GarmenixFilterBaseToString(filter));

        // The transform type is always written. ColorChannelToString maps unknown values to the
        // Matrix entry.
        text.Append(StringTable.GetString(1522564759) + ColorChannelToString(filter.GetTransform()) + StringTable.GetString(1522944746));

        // Values are written only when the array is non-null and non-empty. They are joined by the
        // list separator entry with no trailing separator, so [1, 0.5] becomes 1, separator, 0.5.
        // Invariant formatting keeps the decimal point independent of culture.
        if (filter.GetValues() != null && filter.GetValues().Length != 0)
        {
            string values = String.Empty;

            for (int index = 0; index < filter.GetValues().Length; index++)
            {
                if (index > 0)
                {
                    values += StringTable.GetString(1522931482);
                }
                values += filter.GetValues()[index].ToString(CultureInfo.InvariantCulture);
            }

            text.Append(StringTable.GetString(1522564741) + values + StringTable.GetString(1522944746));
        }

        // Every single-line element writer ends with this closing entry and no line break;
        // AppendFilterElementsInfo adds the break.
        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeComponentTransferToString(BorderSet2 filter, int tabsCount)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        // tabsCount is the element's own indent. The closing line uses it directly, and the
        // channel lines go one tab deeper.
        string needTabsString = new String('\t', tabsCount);
        StringBuilder text = new StringBuilder(StringTable.GetString(1522563445));

        // Uses shortVariant false, so an input equal to the enum default is omitted.
        text.Append(GarmenixFilterIoToString(filter, false));
        // The opening line ends here, so each channel line starts on a line of its own.
        text.AppendLine(StringTable.GetString(1522931391));

        int componentTabs = tabsCount + 1;

        // Channels are written in this fixed order through AppendComponentInfo. It writes nothing
        // for a null channel function, so absent channels leave no empty lines.
        AppendComponentInfo(text, StringTable.GetString(1522989294), filter.GetTopEdge(), componentTabs);
        AppendComponentInfo(text, StringTable.GetString(1523047422), filter.GetRightEdge(), componentTabs);
        AppendComponentInfo(text, StringTable.GetString(1523047182), filter.GetBottomEdge(), componentTabs);
        AppendComponentInfo(text, StringTable.GetString(1522944367), filter.GetLeftEdge(), componentTabs);

        // The closing line keeps its line break, which is why the caller uses Append instead of
        // AppendLine.
        text.AppendLine(needTabsString + StringTable.GetString(1522563438));

        return text.ToString();
    }

    private static string GarmenixFeCompositeToString(LayerEffectSettings filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563405));

        text.Append(GarmenixFilterBaseToString(filter));

        // The operator is always written. GarmenixOperatorToString maps unknown values to the Over
        // entry.
        text.Append(StringTable.GetString(1522563390) + GarmenixOperatorToString(filter.GetMask()) + StringTable.GetString(1522944746));

        // The four bounds are written only for the Arithmetic operator, and then all four, zeros
        // included. Other operators write none of them.
        if (filter.GetMask() == CompositeOperator2.Arithmetic)
        {
            text.Append(StringTable.GetString(1522563368) + filter.GetLeftBound().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            text.Append(StringTable.GetString(1522563356) + filter.GetTopBound().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            text.Append(StringTable.GetString(1522563328) + filter.GetRightBound().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            text.Append(StringTable.GetString(1522563572) + filter.GetBottomBound().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeConvolveMatrixToString(ConvolutionFilterSettings filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563576));

        // Uses shortVariant false, so a default input is omitted.
        text.Append(GarmenixFilterIoToString(filter, false));

        // The kernel size is written as width, separator, height when either is nonzero. A 3 by 0
        // kernel still writes both numbers, and 0 by 0 writes nothing.
        if (filter.GetKernelWidth() != 0 || filter.GetKernelHeight() != 0)
        {
            text.Append(StringTable.GetString(1522563536) + filter.GetKernelWidth().ToString() + StringTable.GetString(1522931482) + filter.GetKernelHeight().ToString() + StringTable.GetString(1522944746));
        }

        // Kernel values are joined like the color matrix values: separator between items, none at
        // the end, invariant formatting.
        if (filter.GetKernel() != null && filter.GetKernel().Length != 0)
        {
            string kernel = String.Empty;

            for (int index = 0; index < filter.GetKernel().Length; index++)
            {
                if (index > 0)
                {
                    kernel += StringTable.GetString(1522931482);
                }
                kernel += filter.GetKernel()[index].ToString(CultureInfo.InvariantCulture);
            }

            text.Append(StringTable.GetString(1522563521) + kernel + StringTable.GetString(1522944746));
        }

        // Bias, divisor and the two target offsets are optional and omitted at zero. The target
        // offsets use plain ToString rather than the invariant culture.
        if (filter.GetBias() != 0)
        {
            text.Append(StringTable.GetString(1522563519) + filter.GetBias().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        if (filter.GetDivisor() != 0)
        {
            text.Append(StringTable.GetString(1522563502) + filter.GetDivisor().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        if (filter.GetOffsetX2() != 0)
        {
            text.Append(StringTable.GetString(1522563484) + filter.GetOffsetX2().ToString() + StringTable.GetString(1522944746));
        }

        if (filter.GetOffsetY2() != 0)
        {
            text.Append(StringTable.GetString(1522563471) + filter.GetOffsetY2().ToString() + StringTable.GetString(1522944746));
        }

        // Edge mode is written only when it differs from the enum's default value.
        if (filter.GetEdge() != default(EdgeMode))
        {
            text.Append(StringTable.GetString(1522563198) + GarmenixEdgeModeToString(filter.GetEdge()) + StringTable.GetString(1522944746));
        }

        // Preserve alpha is a flag entry with no value, present only when the flag is true.
        if (filter.GetPreserveAlpha())
        {
            text.Append(StringTable.GetString(1522563176));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeDiffuseLightingToString(LayoutState filter, int tabsCount)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563148));

        // Uses shortVariant false; the lighting attributes follow on the same opening line.
        text.Append(GarmenixFilterIoToString(filter, false));

        string needTabsString = new String('\t', tabsCount);

        // Both position values and the color index are written only when nonzero. The index is
        // turned into text by NamedColorTable.FindColorName.
        if (filter.GetPositionX() != 0)
        {
            text.Append(StringTable.GetString(1522563111) + filter.GetPositionX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        if (filter.GetPositionY() != 0)
        {
            text.Append(StringTable.GetString(1522563101) + filter.GetPositionY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        if (filter.GetIndex() != 0)
        {
            text.Append(StringTable.GetString(1522563316) + NamedColorTable.FindColorName(filter.GetIndex()) + StringTable.GetString(1522944746));
        }

        // The opening line ends before the nested light source, so the light gets a line of its
        // own.
        text.AppendLine(StringTable.GetString(1522931391));

        // The light source writer receives this element's tab count and adds one, so the light
        // line sits one tab deeper.
        if (filter.GetOwner() != null)
        {
            text.Append(GarmenixLightSourceToString(filter.GetOwner(), tabsCount));
        }

        // The closing line has no break; AppendFilterElementsInfo ends it with AppendLine.
        text.Append(needTabsString + StringTable.GetString(1522563308));

        return text.ToString();
    }

    private static string FontSettingsToString(FontSettings2 filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563265));

        // Font settings use the base attributes, so both inputs appear before the font fields.
        text.Append(GarmenixFilterBaseToString(filter));

        // Font size is skipped at zero. GetFontName2 and GetFontFamily2 are skipped when null or
        // empty.
        if (filter.GetFontSize() != 0)
        {
            text.Append(StringTable.GetString(1522563256) + filter.GetFontSize().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        if (!String.IsNullOrEmpty(filter.GetFontName2()))
        {
            text.Append(StringTable.GetString(1522563241) + filter.GetFontName2() + StringTable.GetString(1522944746));
        }

        if (!String.IsNullOrEmpty(filter.GetFontFamily2()))
        {
            text.Append(StringTable.GetString(1522563203) + filter.GetFontFamily2() + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixLightSourceToString(EffectBase2 lightSource, int tabsCount)
    {
        // A null light yields an empty string, which lets a caller pass a light that may be
        // missing.
        if (lightSource == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder();
        // Raising the count puts the light line one tab deeper than the element whose count was
        // passed in.
        tabsCount++;
        string needTabsString = new String('\t', tabsCount);
        FloatPoint2 distantLight;
        OffsetSettings pointLight;
        EdgeInsets spotLight;

        // The light kind is chosen by type test in this order. Each branch writes its own opening
        // entry at the deeper indent, then only its nonzero attributes.
        if ((distantLight = (lightSource as FloatPoint2)) != null)
        {
            text.Append(needTabsString + StringTable.GetString(1522563941));

            if (distantLight.GetX() != 0)
            {
                text.Append(StringTable.GetString(1522563923) + distantLight.GetX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (distantLight.GetY() != 0)
            {
                text.Append(StringTable.GetString(1522563906) + distantLight.GetY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }
        }
        else if ((pointLight = (lightSource as OffsetSettings)) != null)
        {
            text.Append(needTabsString + StringTable.GetString(1522563903));

            if (pointLight.GetHorizontal() != 0)
            {
                // The horizontal and vertical values reuse the attribute entries for the X and Y
                // offsets in GarmenixFilterIoToString.
                text.Append(StringTable.GetString(1522565068) + pointLight.GetHorizontal().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (pointLight.GetVertical() != 0)
            {
                text.Append(StringTable.GetString(1522565041) + pointLight.GetVertical().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (pointLight.GetDepth() != 0)
            {
                text.Append(StringTable.GetString(1522563883) + pointLight.GetDepth().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }
        }
        else if ((spotLight = (lightSource as EdgeInsets)) != null)
        {
            text.Append(needTabsString + StringTable.GetString(1522563868));

            if (spotLight.GetInnerBottom() != 0)
            {
                text.Append(StringTable.GetString(1522563849) + spotLight.GetInnerBottom().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (spotLight.GetInnerBottom() != 0)
            {
                text.Append(StringTable.GetString(1522564077) + spotLight.GetInnerBottom().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (spotLight.GetBottom() != 0)
            {
                text.Append(StringTable.GetString(1522564038) + spotLight.GetBottom().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (spotLight.GetInnerLeft() != 0)
            {
                text.Append(StringTable.GetString(1522564019) + spotLight.GetInnerLeft().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (spotLight.GetInnerTop() != 0)
            {
                text.Append(StringTable.GetString(1522564012) + spotLight.GetInnerTop().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }

            if (spotLight.GetInnerRight() != 0)
            {
                text.Append(StringTable.GetString(1522563993) + spotLight.GetInnerRight().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }
        }
        else
        {
            // A light of any other type throws ArgumentOutOfRangeException. Nothing in this class
            // catches it, so it propagates out of Serialize.
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522563699));
        }

        // Unlike the single-line element writers, the light's closing entry carries a line break,
        // so the element's closing line that follows starts fresh.
        text.AppendLine(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeDropShadowToString(BlurSettings filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563684));

        // Uses shortVariant false, so a default input is omitted.
        text.Append(GarmenixFilterIoToString(filter, false));

        // Both shift values are always written, zero included.
        text.Append(StringTable.GetString(1522563664) + filter.GetShiftX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        text.Append(StringTable.GetString(1522563652) + filter.GetShiftY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));

        // Spread collapses to one number when X and Y match, else writes both joined by the list
        // separator. For example, 2 and 2 writes 2, while 2 and 3 writes 2, separator, 3.
        if (filter.GetSpreadX() == filter.GetSpreadY())
        {
            text.Append(StringTable.GetString(1522563656) + filter.GetSpreadX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }
        else
        {
            text.Append(StringTable.GetString(1522563656) + filter.GetSpreadX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522931482) + filter.GetSpreadY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        // The color attribute, filled through NamedColorTable.FindColorName, appears only when
        // GetPasses is nonzero. Opacity is always written.
        if (filter.GetPasses() != 0)
        {
            text.Append(StringTable.GetString(1522563622) + NamedColorTable.FindColorName(filter.GetPasses()) + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522563613) + filter.GetOpacity().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeFloodToString(StyleSettings filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563594));

        text.Append(GarmenixFilterIoToString(filter, false));

        // GetLevel is written as a color name when nonzero, reusing drop shadow's color attribute
        // entry.
        if (filter.GetLevel() != 0)
        {
            text.Append(StringTable.GetString(1522563622) + NamedColorTable.FindColorName(filter.GetLevel()) + StringTable.GetString(1522944746));
        }

        // GetWeight uses the same entry as drop shadow's opacity and is always written.
        text.Append(StringTable.GetString(1522563613) + filter.GetWeight().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixGaussianBlurToString(BlurFilterOptions filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563835));

        text.Append(GarmenixFilterIoToString(filter, false));

        // The radius follows the same one-or-two-number rule as drop shadow spread, with the same
        // attribute entry. It is written even when both radii are zero.
        if (filter.GetRadiusX() == filter.GetRadiusY())
        {
            text.Append(StringTable.GetString(1522563656) + filter.GetRadiusX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }
        else
        {
            text.Append(StringTable.GetString(1522563656) + filter.GetRadiusX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522931482) + filter.GetRadiusY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        // Edge mode appears only when it differs from the enum's default value.
        if (filter.GetEdgeMode() != default(EdgeMode))
        {
            text.Append(StringTable.GetString(1522563198) + GarmenixEdgeModeToString(filter.GetEdgeMode()) + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeImageToString(LabelValuePair filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563793));

        text.Append(GarmenixFilterIoToString(filter, false));

        // The label attribute appears only when GetLabel is non-empty. Otherwise only the shared
        // attributes are written.
        if (!String.IsNullOrEmpty(filter.GetLabel()))
        {
            text.Append(StringTable.GetString(1522563782) + filter.GetLabel() + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeMergeToString(ItemCollectionHolder filter, int tabsCount)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder();
        MergeNode node;
        int index;
        // needTabsString1 lines up the closing line with the element. needTabsString2 indents each
        // node one tab further.
        string needTabsString1 = new String('\t', tabsCount);
        string needTabsString2 = new String('\t', tabsCount + 1);

        text.Append(StringTable.GetString(1522563762));

        // Uses shortVariant false, and the opening line ends right after, so nodes start on their
        // own lines.
        text.Append(GarmenixFilterIoToString(filter, false));

        text.AppendLine(StringTable.GetString(1522931391));

        // A null item list writes no node lines but still writes the closing line.
        if (filter.GetItems() != null)
        {
            for (index = 0; index < filter.GetItems().Count; index++)
            {
                // Each item is cast to MergeNode, and an item of another type throws
                // InvalidCastException. Null items are skipped.
                node = (MergeNode)filter.GetItems()[index];

                if (node != null)
                {
                    // The node input is the linked filter's GetFontName when the input is Filter
                    // and a linked filter exists; otherwise it is the enum name, written even when
                    // it is the default.
                    string input = node.GetFilterInput() == FilterInput.Filter && node.GetFilter() != null ? node.GetFilter().GetFontName() : node.GetFilterInput().ToString();
                    text.AppendLine(needTabsString2 + StringTable.GetString(1522563747) + input + StringTable.GetString(1522564717));
                }
            }
        }

        text.Append(needTabsString1 + StringTable.GetString(1522563739));

        return text.ToString();
    }

    private static string GarmenixFeTurbulenceToString(PositionedElement2 filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522563722));

        text.Append(GarmenixFilterIoToString(filter, false));

        // The turbulence type reuses the attribute entry that composite uses for its operator.
        // Unknown values map to the Turbulence entry.
        text.Append(StringTable.GetString(1522563390) + GarmenixTurbulenceTypeToString(filter.GetTarget()) + StringTable.GetString(1522944746));

        // GetOffsetX3 and GetOffsetY3 collapse to one number when equal, else both are written
        // joined by the separator. Either way the attribute is always present.
        if (filter.GetOffsetX3() == filter.GetOffsetY3())
        {
            text.Append(StringTable.GetString(1522562406) + filter.GetOffsetX3().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }
        else
        {
            text.Append(StringTable.GetString(1522562406) + filter.GetOffsetX3().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522931482) + filter.GetOffsetY3().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeOffsetToString(FloatPairState filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522562390));

        text.Append(GarmenixFilterIoToString(filter, false));

        // Both scale values are always written, using the same attribute entries as drop shadow's
        // shift.
        text.Append(StringTable.GetString(1522563664) + filter.GetHorizontalScale().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        text.Append(StringTable.GetString(1522563652) + filter.GetVerticalScale().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeSpecularLightingToString(DrawingState4 filter, int tabsCount)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder();
        string needTabsString = new String('\t', tabsCount);

        // Starts with the opening entry and the shared attributes from shortVariant false, like
        // the other non-base writers.
        text.Append(StringTable.GetString(1522562374));
        text.Append(GarmenixFilterIoToString(filter, false));

        // Unlike diffuse lighting, all four of these attributes are written unconditionally, zero
        // included. GetFlags is turned into a color name by NamedColorTable.FindColorName.
        text.Append(StringTable.GetString(1522563111) + filter.GetHorizontalScale().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        text.Append(StringTable.GetString(1522562360) + filter.GetVerticalScale().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        text.Append(StringTable.GetString(1522563993) + filter.GetRotation().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        text.Append(StringTable.GetString(1522563316) + NamedColorTable.FindColorName(filter.GetFlags()) + StringTable.GetString(1522944746));

        text.AppendLine(StringTable.GetString(1522931391));

        // GetBrush is passed without a null check. The light source writer returns empty text for
        // null, and then the closing line directly follows the opening line.
        text.Append(GarmenixLightSourceToString(filter.GetBrush(), tabsCount));

        // The closing line has no break; the caller's AppendLine ends it.
        text.Append(needTabsString + StringTable.GetString(1522562322));

        return text.ToString();
    }

    private static string GarmenixFeTileToString(TileEffect filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        // Tile writes only its opening entry, the shared attributes and the closing entry.
        StringBuilder text = new StringBuilder(StringTable.GetString(1522562550));

        text.Append(GarmenixFilterIoToString(filter, false));

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string GarmenixFeMorphologyToString(MorphologyEffect filter)
    {
        if (filter == null)
        {
            return String.Empty;
        }

        StringBuilder text = new StringBuilder(StringTable.GetString(1522562532));

        text.Append(GarmenixFilterIoToString(filter, false));

        // The operator reuses the attribute entry that the color matrix uses for its transform
        // type.
        text.Append(StringTable.GetString(1522564759) + GarmenixMorphologyOperatorToString(filter.GetOperator()) + StringTable.GetString(1522944746));

        // Equal radii produce one number and are skipped when both are zero. Unequal radii always
        // produce both numbers, so 0 and 4 writes 0, separator, 4.
        if (filter.GetRadiusX() == filter.GetRadiusY())
        {
            if (filter.GetRadiusX() != 0)
            {
                text.Append(StringTable.GetString(1522562512) + filter.GetRadiusX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            }
        }
        else
        {
            text.Append(StringTable.GetString(1522562512) + filter.GetRadiusX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522931482) + filter.GetRadiusY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        // The two origin values are optional and each is omitted at zero.
        if (filter.GetOriginX() != 0)
        {
            text.Append(StringTable.GetString(1522562505) + filter.GetOriginX().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        if (filter.GetOriginY() != 0)
        {
            text.Append(StringTable.GetString(1522562469) + filter.GetOriginY().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        // The invert attribute appears only when GetInvert is true.
        if (filter.GetInvert())
        {
            text.Append(StringTable.GetString(1522562475) + (filter.GetInvert() ? StringTable.GetString(1522562167) : StringTable.GetString(1522562438)) + StringTable.GetString(1522944746));
        }

        text.Append(StringTable.GetString(1522883852));

        return text.ToString();
    }

    private static string UnitToString(GarmenixUnitType unitType)
    {
        // Returns the percent suffix only for Percent, and an empty string for every other unit,
        // including the enum default.
        if (unitType != default(GarmenixUnitType) && unitType == GarmenixUnitType.Percent)
        {
            return StringTable.GetString(1522929370);
        }

        return String.Empty;
    }

    /// <summary>
    /// Maps the color matrix type to its entry. Any unlisted value falls back to the same entry as
    /// Matrix.
    /// </summary>
    private static string ColorChannelToString(ColorChannel channel)
    {
        switch (channel)
        {
            case ColorChannel.Matrix:
                return StringTable.GetString(1522689545);

            case ColorChannel.Saturate:
                return StringTable.GetString(1522562277);

            case ColorChannel.HueRotate:
                return StringTable.GetString(1522562282);

            case ColorChannel.LuminanceToAlpha:
                return StringTable.GetString(1522562266);

            default:
                return StringTable.GetString(1522689545);
        }
    }

    private static void AppendComponentInfo(StringBuilder text, string component, ComponentTransferFunction componentTransfer, int tabsCount)
    {
        // A null channel function writes nothing, so an absent channel leaves no line.
        if (componentTransfer == null)
        {
            return;
        }

        string needTabsString = new String('\t', tabsCount);
        // Each channel line starts with its indent, a prefix entry and the channel name passed by
        // the caller, with no break in between.
        text.Append(needTabsString + StringTable.GetString(1522562227) + component);
        text.Append(StringTable.GetString(1522564759) + GarmenixComponentTransferToString(componentTransfer.GetTransferType()) + StringTable.GetString(1522944746));

        // For Linear, GetAmplitude and GetExponent are written. For Gamma, GetOffset, GetSlope and
        // GetIntercept are written. Identity, Table and any other type write only the type.
        if (componentTransfer.GetTransferType() == ComponentTransferType.Linear)
        {
            text.Append(StringTable.GetString(1522562209) + componentTransfer.GetAmplitude().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            text.Append(StringTable.GetString(1522562198) + componentTransfer.GetExponent().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }
        else if (componentTransfer.GetTransferType() == ComponentTransferType.Gamma)
        {
            text.Append(StringTable.GetString(1522562179) + componentTransfer.GetOffset().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            text.Append(StringTable.GetString(1522562940) + componentTransfer.GetSlope().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
            text.Append(StringTable.GetString(1522562926) + componentTransfer.GetIntercept().ToString(CultureInfo.InvariantCulture) + StringTable.GetString(1522944746));
        }

        // Each channel line ends with a line break, so the next channel or the closing line starts
        // fresh.
        text.AppendLine(StringTable.GetString(1522883852));
    }

    /// <summary>
    /// Any unlisted transfer type falls back to the same entry as Identity.
    /// </summary>
    private static string GarmenixComponentTransferToString(ComponentTransferType type)
    {
        switch (type)
        {
            case ComponentTransferType.Identity:
                return StringTable.GetString(1522562910);
            case ComponentTransferType.Table:
                return StringTable.GetString(1522926448);
            case ComponentTransferType.Linear:
                return StringTable.GetString(1522938561);
            case ComponentTransferType.Gamma:
                return StringTable.GetString(1523050016);
            default:
                return StringTable.GetString(1522562910);
        }  
    }

    /// <summary>
    /// Any unlisted composite operator falls back to the same entry as Over.
    /// </summary>
    private static string GarmenixOperatorToString(CompositeOperator2 garmenixCompositeOperator)
    {
        switch (garmenixCompositeOperator)
        {
            case CompositeOperator2.Over:
                return StringTable.GetString(1522938040);

            case CompositeOperator2.In:
                return StringTable.GetString(1522925894);

            case CompositeOperator2.Out:
                return StringTable.GetString(1522562895);

            case CompositeOperator2.Atop:
                return StringTable.GetString(1522562865);

            case CompositeOperator2.Xor:
                return StringTable.GetString(1522691331);

            case CompositeOperator2.Arithmetic:
                return StringTable.GetString(1522562874);

            default:
                return StringTable.GetString(1522938040);
        }
    }

    /// <summary>
    /// None and any unlisted value share one entry. Callers only reach this method when the mode
    /// differs from the enum's default.
    /// </summary>
    private static string GarmenixEdgeModeToString(EdgeMode edgeMode)
    {
        switch (edgeMode)
        {
            case EdgeMode.Duplicate:
                return StringTable.GetString(1522889176);

            case EdgeMode.Wrap:
                return StringTable.GetString(1522941280);

            case EdgeMode.None:
            default:
                return StringTable.GetString(1522926715);
        }
    }

    /// <summary>
    /// Any unlisted type falls back to the same entry as Turbulence.
    /// </summary>
    private static string GarmenixTurbulenceTypeToString(CompositeOperator turbulenceType)
    {
        switch (turbulenceType)
        {
            case CompositeOperator.Turbulence:
                return StringTable.GetString(1522562837);

            case CompositeOperator.FractalNoise:
                return StringTable.GetString(1522562841);

            default:
                return StringTable.GetString(1522562837);
        }
    }

    /// <summary>
    /// Erode has its own entry. Dilate and any unlisted operator share the other.
    /// </summary>
    private static string GarmenixMorphologyOperatorToString(MorphologyOperator morphologyOperator)
    {
        switch (morphologyOperator)
        {
            case MorphologyOperator.Erode:
                return StringTable.GetString(1522562828);

            case MorphologyOperator.Dilate:
            default:
                return StringTable.GetString(1522563065);
        }
    }
}
