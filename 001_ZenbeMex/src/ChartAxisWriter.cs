/*
 * Writes a chart axis as markup through the DocumentWriter taken from the WriteContext. WriteAxis
 * picks one of four per-type writers from the axis type. Each writer opens its element, writes the
 * common settings through WriteSharedElements with append false, adds its own children and the
 * effect list, then closes the element. WriteAxisContent writes a second form of the same axis
 * with append true, which covers the id, hidden state, scaling, display unit and the shared
 * settings in that form. Every element name goes through GetElementName, so the append flag
 * reaches each name lookup.
 */
using System;
using ZenbeMex.Drawing.Charts;

internal static class ChartAxisWriter
{
    /// <summary>
    /// Category axes use one of two layouts: when axis.fdms() is true, the element with base time
    /// unit and unit scales is written instead of the plain category element. Any type other than
    /// the three handled values throws ArgumentException, so a new ChartAxisType value needs its
    /// own case here.
    /// </summary>
    internal static void WriteAxis(ChartAxis axis, WriteContext writer)
    {
        switch (axis.Type)
        {
            case ZenbeMex.Drawing.Charts.ChartAxisType.Category:
                if (axis.fdms())
                {
                    WriteDateAxis(axis, writer);
                    // This break keeps control from falling through into WriteCategoryAxis, so
                    // only one element is written per axis.
                    break;
                }
                WriteCategoryAxis(axis, writer);
                break;
            case ZenbeMex.Drawing.Charts.ChartAxisType.Series:
                WriteSeriesAxis(axis, writer);
                break;
            case ZenbeMex.Drawing.Charts.ChartAxisType.Value:
                WriteValueAxis(axis, writer);
                break;
            default:
                throw new ArgumentException(StringTable.cgza(1247602878));
        }
    }

    /// <summary>
    /// The whole form is written only when the collection from axis.fdpn() returns false from cxbc
    /// for this axis's fdmy() id; otherwise the call writes nothing.
    /// </summary>
    internal static void WriteAxisContent(ChartAxis axis, WriteContext writer)
    {
        if (!((ChartAxisCollection)(object)axis.fdpn()).cxbc(axis.fdmy()))
        {
            DocumentWriter w = writer.fazw();
            w.brdo(GetElementName(StringTable.cgza(1247602881), true));
            w.eyco(StringTable.cgza(1247139446), axis.fdmy());
            // Hidden is written here only when true, so a visible axis omits the flag, whereas the
            // append-false path in WriteSharedElements always writes the hidden value.
            if (axis.Hidden)
            {
                w.WriteFlag(StringTable.cgza(1247103430), axis.Hidden);
            }
            // Exactly one scaling element is written: the single-value form when axis.fdow() is
            // true, otherwise the form with limits and units.
            if (axis.fdow())
            {
                WriteScalingBase(axis, w);
            }
            else
            {
                WriteScalingLimits(axis, w);
            }
            ChartXmlWriter2.dyqs(axis.DisplayUnit, (AttributeWriter2)writer, true);
            // In the append form the shared writer skips the id, scaling, hidden, fdmz and
            // crossing values; the first three have already been written above.
            WriteSharedElements(axis, writer, append: true);
            // GetItemsName(true) selects the item-list name used by this form, while the per-type
            // writers pass false.
            DrawingWriter.WriteItemsNamed(GetItemsName(useXValues: true), ((ChartElement)axis).GetEffectList(), (AttributeWriter2)writer);
            w.brdp(GetElementName(StringTable.cgza(1247602881), true));
        }
    }

    /// <summary>
    /// Writes only the value from axis.Scaling.fdka() inside its wrapper, with no limits or units.
    /// </summary>
    private static void WriteScalingBase(ChartAxis axis, DocumentWriter w)
    {
        w.brdo(GetElementName(StringTable.cgza(1247603418), true));
        ChartXmlWriter2.dyqs(StringTable.cgza(1247604303), axis.Scaling.fdka(), (ElementWriter4)w);
        w.brdp(GetElementName(StringTable.cgza(1247603418), true));
    }

    /// <summary>
    /// Maximum and Minimum are each written only when the matching Scaling check (fdjz, fdjy)
    /// passes, otherwise they are left out. The fdnh and fdni values that follow are always
    /// written, under the same base names that the value and date writers use for MajorUnit and
    /// MinorUnit.
    /// </summary>
    private static void WriteScalingLimits(ChartAxis axis, DocumentWriter w)
    {
        w.brdo(GetElementName(StringTable.cgza(1247603401), true));
        if (axis.Scaling.fdjz())
        {
            ChartXmlWriter2.dyqs(StringTable.cgza(1247136072), axis.Scaling.Maximum, (ElementWriter4)w);
        }
        if (axis.Scaling.fdjy())
        {
            ChartXmlWriter2.dyqs(StringTable.cgza(1247136070), axis.Scaling.Minimum, (ElementWriter4)w);
        }
        ChartXmlWriter2.dyqs(StringTable.cgza(1247603056), axis.fdnh(), (ElementWriter4)w);
        ChartXmlWriter2.dyqs(StringTable.cgza(1247603040), axis.fdni(), (ElementWriter4)w);
        w.brdp(GetElementName(StringTable.cgza(1247603401), true));
    }

    /// <summary>
    /// Children are written in a fixed order: shared settings, the automatic flag, the optional
    /// fdmx value, the label offset, the optional label and tick-mark spacing, the fdnf value, and
    /// finally the effects. Each eycm call carries its value under the same attribute key.
    /// </summary>
    private static void WriteCategoryAxis(ChartAxis axis, WriteContext writer)
    {
        DocumentWriter w = writer.fazw();
        w.brdo(GetElementName(StringTable.cgza(1247602925), append: false));
        WriteSharedElements(axis, writer, append: false);
        // The flag is the result of comparing CategoryType with Automatic, so every other category
        // type writes false.
        w.eycm(GetElementName(StringTable.cgza(1247159308), append: false), StringTable.cgza(1247260259), axis.CategoryType == ZenbeMex.Drawing.Charts.AxisCategoryType.Automatic);
        // An fdmx() of zero is skipped, and any nonzero value is formatted through
        // EnumFormatter.egsd.
        if (axis.fdmx() != 0)
        {
            w.eycm(GetElementName(StringTable.cgza(1247603316), append: false), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.fdmx()));
        }
        w.eycm(GetElementName(StringTable.cgza(1247603008), append: false), StringTable.cgza(1247260259), axis.TickLabels.Offset);
        // Label spacing is emitted only when the tick labels are not auto-spaced; WriteSeriesAxis
        // follows the same rule.
        if (!axis.TickLabels.IsAutoSpacing)
        {
            w.eycm(GetElementName(StringTable.cgza(1247602943), append: false), StringTable.cgza(1247260259), axis.TickLabels.Spacing);
        }
        // Tick-mark spacing is likewise written only when fdnj() is false.
        if (!axis.fdnj())
        {
            w.eycm(GetElementName(StringTable.cgza(1247602981), append: false), StringTable.cgza(1247260259), axis.TickMarkSpacing);
        }
        w.eycm(GetElementName(StringTable.cgza(1247603100), append: false), StringTable.cgza(1247260259), axis.fdnf());
        DrawingWriter.WriteItemsNamed(GetItemsName(useXValues: false), ((ChartElement)axis).GetEffectList(), (AttributeWriter2)writer);
        w.brdp(GetElementName(StringTable.cgza(1247602925), append: false));
    }

    /// <summary>
    /// Unlike the category writer, the automatic flag goes through ChartXmlWriter2.dyqs rather than
    /// eycm. The base time unit and both unit scales are always written, while the numeric major
    /// and minor units are skipped when marked automatic.
    /// </summary>
    private static void WriteDateAxis(ChartAxis axis, WriteContext writer)
    {
        DocumentWriter w = writer.fazw();
        w.brdo(GetElementName(StringTable.cgza(1247603464), append: false));
        WriteSharedElements(axis, writer, append: false);
        ChartXmlWriter2.dyqs(GetElementName(StringTable.cgza(1247159308), append: false), axis.CategoryType == ZenbeMex.Drawing.Charts.AxisCategoryType.Automatic, (ElementWriter4)w);
        w.eycm(GetElementName(StringTable.cgza(1247603008), append: false), StringTable.cgza(1247260259), axis.TickLabels.Offset);
        w.eycm(GetElementName(StringTable.cgza(1247602954), append: false), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.BaseTimeUnit));
        if (!axis.MajorUnitIsAuto)
        {
            // Units are formatted with FormatDoubleFixed, as in WriteValueAxis, whereas CrossesAt
            // in WriteSharedElements uses FormatDoubleInvariant.
            w.eycm(GetElementName(StringTable.cgza(1247603056), append: false), StringTable.cgza(1247260259), FormatHelper.FormatDoubleFixed(axis.MajorUnit));
        }
        w.eycm(GetElementName(StringTable.cgza(1247603152), append: false), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.MajorUnitScale));
        if (!axis.MinorUnitIsAuto)
        {
            w.eycm(GetElementName(StringTable.cgza(1247603040), append: false), StringTable.cgza(1247260259), FormatHelper.FormatDoubleFixed(axis.MinorUnit));
        }
        w.eycm(GetElementName(StringTable.cgza(1247603112), append: false), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.MinorUnitScale));
        DrawingWriter.WriteItemsNamed(GetItemsName(useXValues: false), ((ChartElement)axis).GetEffectList(), (AttributeWriter2)writer);
        w.brdp(GetElementName(StringTable.cgza(1247603464), append: false));
    }

    /// <summary>
    /// Series axes carry only the shared settings, the two optional spacing values and the effect
    /// list.
    /// </summary>
    private static void WriteSeriesAxis(ChartAxis axis, WriteContext writer)
    {
        DocumentWriter w = writer.fazw();
        w.brdo(GetElementName(StringTable.cgza(1247602905), append: false));
        WriteSharedElements(axis, writer, append: false);
        if (!axis.TickLabels.IsAutoSpacing)
        {
            w.eycm(GetElementName(StringTable.cgza(1247602943), append: false), StringTable.cgza(1247260259), axis.TickLabels.Spacing);
        }
        if (!axis.fdnj())
        {
            w.eycm(GetElementName(StringTable.cgza(1247602981), append: false), StringTable.cgza(1247260259), axis.TickMarkSpacing);
        }
        DrawingWriter.WriteItemsNamed(GetItemsName(useXValues: false), ((ChartElement)axis).GetEffectList(), (AttributeWriter2)writer);
        w.brdp(GetElementName(StringTable.cgza(1247602905), append: false));
    }

    /// <summary>
    /// Value axes add the fdnc enum, optional major and minor units and the display unit. Here the
    /// display unit is written with the flag false, while WriteAxisContent passes true.
    /// </summary>
    private static void WriteValueAxis(ChartAxis axis, WriteContext writer)
    {
        DocumentWriter w = writer.fazw();
        w.brdo(GetElementName(StringTable.cgza(1247602901), append: false));
        WriteSharedElements(axis, writer, append: false);
        w.eycm(GetElementName(StringTable.cgza(1247602992), append: false), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.fdnc()));
        if (!axis.MajorUnitIsAuto)
        {
            w.eycm(GetElementName(StringTable.cgza(1247603056), append: false), StringTable.cgza(1247260259), FormatHelper.FormatDoubleFixed(axis.MajorUnit));
        }
        if (!axis.MinorUnitIsAuto)
        {
            w.eycm(GetElementName(StringTable.cgza(1247603040), append: false), StringTable.cgza(1247260259), FormatHelper.FormatDoubleFixed(axis.MinorUnit));
        }
        ChartXmlWriter2.dyqs(axis.DisplayUnit, (AttributeWriter2)writer, false);
        DrawingWriter.WriteItemsNamed(GetItemsName(useXValues: false), ((ChartElement)axis).GetEffectList(), (AttributeWriter2)writer);
        w.brdp(GetElementName(StringTable.cgza(1247602901), append: false));
    }

    /// <summary>
    /// Called by every per-type writer with append false and by WriteAxisContent with append true.
    /// With false it writes the id, scaling, hidden state and fdmz value first and fdna plus the
    /// crossing point last; with true those are skipped and a wrapped item list from fdno() may be
    /// written instead. The flag is also passed to every ChartXmlWriter2 call.
    /// </summary>
    private static void WriteSharedElements(ChartAxis axis, WriteContext writer, bool append)
    {
        DocumentWriter w = writer.fazw();
        if (!append)
        {
            w.eycm(GetElementName(StringTable.cgza(1247603451), append), StringTable.cgza(1247260259), axis.fdmy());
            ChartXmlWriter2.dyqs(axis.Scaling, (AttributeWriter2)writer, append);
            w.eycm(GetElementName(StringTable.cgza(1247603302), append), StringTable.cgza(1247260259), axis.Hidden);
            w.eycm(GetElementName(StringTable.cgza(1247603276), append), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.fdmz()));
        }
        ChartXmlWriter2.dyqs(StringTable.cgza(1247603256), axis.fdnd(), (AttributeWriter2)writer, append);
        ChartXmlWriter2.dyqs(StringTable.cgza(1247603222), axis.fdne(), (AttributeWriter2)writer, append);
        ChartXmlWriter2.dyqs(axis.fdom(), (AttributeWriter2)writer, ((ChartAxisFlags)axis).aeok(), append, true);
        ChartXmlWriter2.dyqs(axis.fdnk(), (ElementWriter4)w, append);
        // The major and minor tick marks each use a different base name per form: the ternary
        // picks one string key for append true and another for append false.
        ChartXmlWriter2.dyqs(append ? StringTable.cgza(1247603235) : StringTable.cgza(1247603180), axis.MajorTickMark, axis.fdnp(), (AttributeWriter2)writer, append);
        ChartXmlWriter2.dyqs(append ? StringTable.cgza(1247603193) : StringTable.cgza(1247603140), axis.MinorTickMark, axis.fdnq(), (AttributeWriter2)writer, append);
        if (append)
        {
            // The wrapper is written when fdnn() is true, or when fdno() is non-null and cnge() is
            // greater than zero.
            if (axis.fdnn() || (axis.fdno() != null && axis.fdno().cnge() > 0))
            {
                w.brdo(GetElementName(StringTable.cgza(1247603384), append));
                DrawingWriter.WriteItemsNamed(GetItemsName(append), axis.fdno(), (AttributeWriter2)writer);
                w.brdp(GetElementName(StringTable.cgza(1247603384), append));
            }
        }
        else
        {
            // The tick-label position is read from the attribute store and written only when
            // present; a missing value yields null and no element is written.
            object obj = axis.fdmv().apyc(ChartAttributeKey.TickLabelPosition);
            if (obj != null)
            {
                w.eycm(GetElementName(StringTable.cgza(1247603375), append), StringTable.cgza(1247260259), EnumFormatter.egsd((AxisTickLabelPosition)obj));
            }
        }
        ChartXmlWriter2.dyqs(axis.fdng(), (AttributeWriter2)writer, append);
        // The cast throws InvalidCastException if the stored TextContent value has another type,
        // while null passes through to dyqs.
        ChartXmlWriter2.dyqs((ShapeTextContent)axis.fdmv().apyb(ChartAttributeKey.TextContent), (AttributeWriter2)writer, append);
        if (!append)
        {
            w.eycm(GetElementName(StringTable.cgza(1247603336), append), StringTable.cgza(1247260259), axis.fdna());
            // A Custom crossing writes the numeric CrossesAt, and every other Crosses value writes
            // its enum name under a different element, so exactly one of the two appears.
            if (axis.Crosses == ZenbeMex.Drawing.Charts.AxisCrosses.Custom)
            {
                w.eycm(GetElementName(StringTable.cgza(1247603072), append), StringTable.cgza(1247260259), FormatHelper.FormatDoubleInvariant(axis.CrossesAt));
            }
            else
            {
                w.eycm(GetElementName(StringTable.cgza(1247603322), append), StringTable.cgza(1247260259), EnumFormatter.egsd(axis.Crosses));
            }
        }
    }

    /// <summary>
    /// Every element name in this class comes through here, so the form flag always reaches
    /// ChartXmlWriter2.dyqs.
    /// </summary>
    private static string GetElementName(string name, bool append)
    {
        return ChartXmlWriter2.dyqs(name, append);
    }

    private static string GetItemsName(bool useXValues)
    {
        return ChartXmlWriter2.dyqs(useXValues);
    }
}
