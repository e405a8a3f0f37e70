/*
 * Holds one shared table of default property values, keyed by number, which is built once in the
 * static constructor. Instances return that table as their parent collection, so a lookup that
 * misses in an instance can fall back to these defaults. The values are stored with distinct boxed
 * types, such as int, uint, bool, char, string, enums and small value objects, so readers must
 * expect the type stored for each key.
 */
#pragma warning disable 1591

internal class PropertyDefaults : PropertyMap
{
    /// <summary>
    /// Filled once when the type is first used. Every instance returns this same object as its
    /// parent.
    /// </summary>
    private static readonly PropertyDefaults sDefaults;


    static PropertyDefaults()
    {
        sDefaults = new PropertyDefaults();
        sDefaults.Put(31205, ObjectFlags.Enabled);
        sDefaults.Put(31290, 32767);
        sDefaults.Put(31215, ScopeKind2.AllForms);
        // 0u and 0 are boxed as different types. Unboxing a uint entry as int, or the reverse,
        // throws an InvalidCastException, so each key keeps the numeric type chosen here.
        sDefaults.Put(31280, 0u);
        sDefaults.Put(31075, 0);
        sDefaults.Put(31265, 0);
        sDefaults.Put(31270, 0);
        sDefaults.Put(31285, -1);
        sDefaults.Put(31295, 0u);
        sDefaults.Put(31200, 0u);
        sDefaults.Put(31450, false);
        // Enum flags are combined into a single boxed enum value per key.
        sDefaults.Put(31275, ControlStateFlags.TabStop | ControlStateFlags.Visible | ControlStateFlags.Streamed | ControlStateFlags.AutoSize);
        sDefaults.Put(31330, -1);
        sDefaults.Put(31335, CaptionPlacement.Top);
        sDefaults.Put(31340, NavigationStyle.Tabs);
        sDefaults.Put(31345, 0u);
        sDefaults.Put(31355, 0u);
        sDefaults.Put(31360, 0u);
        sDefaults.Put(31700, -1);
        sDefaults.Put(31705, true);
        sDefaults.Put(31710, ScrollBarMode.None);
        sDefaults.Put(31715, 0u);
        sDefaults.Put(31725, 0);
        sDefaults.Put(31730, 0);
        sDefaults.Put(31735, EnterFieldBehavior.InsertionPoint);
        sDefaults.Put(31740, FocusBehavior.SelectText);
        sDefaults.Put(31720, DesignerViewFlags.InheritDesign | DesignerViewFlags.InheritShowToolbox | DesignerViewFlags.InheritShowGrid | DesignerViewFlags.InheritSnapToGrid | DesignerViewFlags.InheritGridX | DesignerViewFlags.InheritGridY | DesignerViewFlags.InheritClickControl | DesignerViewFlags.InheritDblClickControl | DesignerViewFlags.InheritShowInvisible | DesignerViewFlags.InheritShowTooltips | DesignerViewFlags.InheritLayoutImmediate);
        sDefaults.Put(31160, 0);
        sDefaults.Put(31165, 100);
        sDefaults.Put(31170, 0);
        sDefaults.Put(31175, 1);
        sDefaults.Put(31180, 1);
        sDefaults.Put(31185, 1);
        sDefaults.Put(31186, 1);
        sDefaults.Put(31490, ColumnWidthMode.Proportional);
        sDefaults.Put(31190, CycleMode.Auto);
        sDefaults.Put(31125, SpecialEffect2.None);
        sDefaults.Put(31135, RefreshPolicy.Never);
        sDefaults.Put(31140, OverflowStyle.Arrow);
        sDefaults.Put(31080, PicturePosition2.None);
        sDefaults.Put(31095, 0u);
        sDefaults.Put(31130, ForeColorValue.Plain);
        sDefaults.Put(31145, SelectionMode.Single);
        sDefaults.Put(31100, 1u);
        sDefaults.Put(31105, 65535u);
        sDefaults.Put(31110, 1u);
        sDefaults.Put(31115, 8u);
        sDefaults.Put(31120, 0u);
        sDefaults.Put(31090, 0u);
        sDefaults.Put(31195, 50);
        sDefaults.Put(31045, ButtonStyle2.Default);
        // Some keys are given a null value, and several others get string.Empty. The two are
        // stored as different values.
        sDefaults.Put(31070, null);
        sDefaults.Put(31015, string.Empty);
        sDefaults.Put(31030, string.Empty);
        sDefaults.Put(31155, string.Empty);
        sDefaults.Put(31300, string.Empty);
        sDefaults.Put(31305, string.Empty);
        sDefaults.Put(31455, string.Empty);
        sDefaults.Put(31315, string.Empty);
        sDefaults.Put(31320, string.Empty);
        sDefaults.Put(31325, string.Empty);
        sDefaults.Put(31220, null);
        sDefaults.Put(31060, null);
        sDefaults.Put(31235, PictureFillMode.Clip);
        sDefaults.Put(31230, AnchorPosition.Center);
        sDefaults.Put(31040, CaptionAlignment.AboveCenter);
        sDefaults.Put(31405, false);
        sDefaults.Put(31400, false);
        sDefaults.Put(31225, 100);
        sDefaults.Put(31240, 0);
        sDefaults.Put(31245, 0u);
        sDefaults.Put(31085, 1);
        // These IntPairKey2 and SizePair objects are created once and held by the shared table for
        // the life of the process.
        sDefaults.Put(31255, new IntPairKey2(4000, 3000));
        sDefaults.Put(31260, new SizePair(0, 0));
        sDefaults.Put(31026, new SizePair(0, 0));
        // The string is looked up once, during static construction, and is not re-read afterwards.
        sDefaults.Put(31600, StringTable2.Lookup(-2076912891));
        sDefaults.Put(31610, 160u);
        sDefaults.Put(31630, 400);
        sDefaults.Put(31615, 1);
        sDefaults.Put(31605, Alignment4.None);
        sDefaults.Put(31620, 0);
        sDefaults.Put(31625, TextAlignment.Left);
        sDefaults.Put(31500, true);
        // Stored as a char, so callers must unbox it as char rather than as a number.
        sDefaults.Put(31065, '\0');
        // The color values are converted once here, and the table holds the converted results.
        sDefaults.Put(31005, OleColorConverter.FromOleColor(2147483663u));
        sDefaults.Put(31000, OleColorConverter.FromOleColor(2147483666u));
        sDefaults.Put(31010, DisplayFlags.Reserved1 | DisplayFlags.Enabled | DisplayFlags.BackStyle | DisplayFlags.Reserved2);
        sDefaults.Put(31050, OleColorConverter.FromOleColor(2147483654u));
        sDefaults.Put(31020, LineSpacing.None);
        sDefaults.Put(31055, BorderStyle3.Flat);
        sDefaults.Put(31025, new IntPairKey2(0, 0));
    }


    public PropertyDefaults()
    {
    }


    /// <summary>
    /// Lets the base map fall back to the static table for keys that an instance does not hold.
    /// </summary>
    protected override PropertyMap GetParentCollection()
    {
        return sDefaults;
    }
}
