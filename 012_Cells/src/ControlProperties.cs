/*
 * Holds the settings of one control as plain fields, each read and written through a get/set
 * method pair. Font name and size are kept in a FontSettings object that is created only when
 * something is written to it, and it is handed the current culture when created. Later culture
 * changes made through SetCulture are passed on to that object. Clone and CopyFrom carry the
 * settings from one instance to another, with the font settings copied into the target's own
 * FontSettings object.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal class ControlProperties
{
    private TimedPair parent;

    protected FileFormat alignment;

    private string label;

    private bool visible;

    private IFontProvider languageId;

    internal FontSettings fontSettings;

    private ProcessStep source;

    private bool enabled;

    private bool tracking;

    private iuu handler;

    private LayoutOptions binder;

    private bool locked;

    private FontCatalog state;

    internal bool autoAdjust;

    internal bool isDirty;

    private bool wrap = true;

    /// <summary>
    /// Stays -1 until SetResultCode stores the integer value of a LineStyle2 in it.
    /// </summary>
    internal int resultCode = -1;

    private bool allowFocus = true;

    internal bool showHidden = true;

    private ValueHolder3 collection = new ValueHolder3();

    private NameVisibility mode = LocaleConstants.ToggleFlag;

    private DeviceSettings provider = new ErrorMapper();


    /// <summary>
    /// Null until SetCulture or SetLcid assigns it. GetLcid returns a default value while it is
    /// null, and a FontSettings created while it is null receives null as its culture.
    /// </summary>
    internal CultureInfo culture;

    /// <summary>
    /// Leaves alignment at its type default. The field initializers above still apply, so wrap,
    /// allowFocus and showHidden start true and resultCode starts at -1.
    /// </summary>
    public ControlProperties()
    {
        alignment = default(FileFormat);
    }

    public ControlProperties(FileFormat alignment)
    {
        this.alignment = alignment;
    }

    [Obsolete("Use DefaultStyleSettings.FontName property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public string FontName
    {
        // Reading does not create font settings. With none present, a fixed pooled string is
        // returned instead.
        get
        {
            if (fontSettings != null)
            {
                return fontSettings.GetFontName();
            }

            return StringPool.Lookup(-187699756);
        }
        // Writing goes through GetOrCreateStyleSettings, so the first write creates the
        // FontSettings object using the current culture.
        set { GetOrCreateStyleSettings().SetFontName(value); }
    }

    [Obsolete("Use DefaultStyleSettings.FontSize property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public double FontSize
    {
        get
        {
            if (fontSettings != null)
            {
                return fontSettings.GetSizePoints();
            }

            // Fallback size, in points, used while no font settings exist.
            return 10.0;
        }
        set { GetOrCreateStyleSettings().SetSizePoints(value); }
    }

    internal TimedPair GetParent()
    {
        return parent;
    }

    internal void SetParent(TimedPair value)
    {
        parent = value;
    }

    public FileFormat GetAlignment()
    {
        return alignment;
    }

    /// <summary>
    /// Always builds a plain ControlProperties and fills it through CopyFrom. Any field that
    /// CopyFrom does not assign keeps the new instance's initial value.
    /// </summary>
    internal virtual ControlProperties Clone()
    {
        ControlProperties copy = new ControlProperties();
        copy.CopyFrom(this);
        return copy;
    }

    internal void SetAlignment(FileFormat value)
    {
        alignment = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public bool GetWrap()
    {
        return wrap;
    }

    public void SetWrap(bool value)
    {
        wrap = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public void SetResultCode(LineStyle2 value)
    {
        resultCode = (int)value;
    }

    public IFontProvider GetLanguageId()
    {
        return languageId;
    }

    public void SetLanguageId(IFontProvider value)
    {
        languageId = value;
    }

    public IFontProvider GetLcid()
    {
        if (culture == null)
        {
            return default(IFontProvider);
        }

        // The LCID is cast to a 16-bit short before conversion. Common LCIDs such as 1033 fit
        // unchanged, but a value above 32767 would wrap to a negative number.
        return CultureHelper.qiv((short)culture.LCID);
    }

    public void SetLcid(IFontProvider value)
    {
        culture = bne.abae(value);
    }

    public CultureInfo GetCulture()
    {
        return culture;
    }

    /// <summary>
    /// Besides storing the culture, it forwards the culture to any existing font settings so the
    /// two stay in step. If no font settings exist yet, the culture is picked up when they are
    /// created.
    /// </summary>
    public void SetCulture(CultureInfo value)
    {
        culture = value;
        if (fontSettings != null)
        {
            fontSettings.ApplyCulture(value);
        }
    }

    /// <summary>
    /// Creates the FontSettings object lazily on first use and then returns that same instance on
    /// every later call.
    /// </summary>
    public FontSettings GetOrCreateStyleSettings()
    {
        if (fontSettings == null)
        {
            fontSettings = new FontSettings(culture);
        }

        return fontSettings;
    }

    public ProcessStep GetSource()
    {
        return source;
    }

    public void SetSource(ProcessStep value)
    {
        source = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool IsTracking()
    {
        return tracking;
    }

    public void SetTracking(bool value)
    {
        tracking = value;
    }

    public bool GetAllowFocus()
    {
        return allowFocus;
    }

    public void SetAllowFocus(bool value)
    {
        allowFocus = value;
    }

    public bool GetShowHidden()
    {
        return showHidden;
    }

    public void SetShowHidden(bool value)
    {
        showHidden = value;
    }

    public ValueHolder3 GetCollection()
    {
        return collection;
    }

    public void SetCollection(ValueHolder3 value)
    {
        collection = value;
    }

    public iuu GetHandler()
    {
        return handler;
    }

    public void SetHandler(iuu value)
    {
        handler = value;
    }

    public NameVisibility GetMode()
    {
        return mode;
    }

    public void SetMode(NameVisibility value)
    {
        mode = value;
    }

    /// <summary>
    /// A null source leaves this instance untouched. Every field is assigned directly except
    /// fontSettings, which is copied member by member into this instance's own FontSettings object.
    /// </summary>
    internal void CopyFrom(ControlProperties other)
    {
        if (other == null)
        {
            return;
        }

        alignment = other.alignment;
        languageId = other.languageId;
        culture = other.culture;
        mode = other.mode;
        label = other.label;
        // If the source has no font settings, this instance keeps whatever font settings it
        // already had rather than dropping them.
        if (other.fontSettings != null)
        {
            GetOrCreateStyleSettings().CopyFrom(other.fontSettings, true);
        }

        state = other.state;
        parent = other.parent;
        allowFocus = other.allowFocus;
        enabled = other.enabled;
        wrap = other.wrap;
        visible = other.visible;
        binder = other.binder;
        provider = other.provider;
        resultCode = other.resultCode;
        source = other.source;
        collection = other.collection;
        showHidden = other.showHidden;
        handler = other.handler;
    }

    public void SetProvider(DeviceSettings value)
    {
        provider = value;
    }

    public DeviceSettings GetProvider()
    {
        return provider;
    }

    public LayoutOptions GetBinder()
    {
        return binder;
    }

    public void SetBinder(LayoutOptions value)
    {
        binder = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public FontCatalog GetState()
    {
        return state;
    }

    public void SetState(FontCatalog value)
    {
        state = value;
    }

    public bool IsAutoAdjust()
    {
        return autoAdjust;
    }

    public void SetAutoAdjust(bool value)
    {
        autoAdjust = value;
    }

    public bool IsDirty()
    {
        return isDirty;
    }

    public void SetDirty(bool value)
    {
        isDirty = value;
    }
}
