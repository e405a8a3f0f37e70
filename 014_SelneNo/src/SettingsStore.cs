/*
 * Holds one record's worth of typed CAD property objects, each created in the constructor with a
 * fixed CadGroupCode, along with a list of ITextStyleNode entries, a string-keyed BlockEntity
 * dictionary and an XDataCollection. Accessors come in two styles: some hand out or swap the
 * property object itself, while others read or write only its Value and leave the object in place.
 * Traversal goes through Accept, which hands the whole store to a RecordVisitor.
 */
using System.Collections.Generic;

[Tag]
internal sealed class SettingsStore
{
    #region Private fields

    /// <summary>
    /// Built from the Cad010, Cad020 and Cad030 codes; SetOptions swaps in a whole new object
    /// rather than changing its values.
    /// </summary>
    private Vector3D options;

    /// <summary>
    /// Internal and writable from outside the class. SetEntryArray assigns a new list, so a
    /// reference taken earlier keeps the old contents and no longer sees AddEntry or RemoveEntry.
    /// </summary>
    internal ClonableKykList Entries;

    /// <summary>
    /// Created once in the constructor and never reassigned; GetRegistry exposes this live
    /// dictionary, so callers add and remove blocks on it directly.
    /// </summary>
    private Dictionary<string, BlockEntity> registry;

    private XDataCollection session;

    private StringProperty title;

    private StringProperty label;

    private BoolProperty enabled;

    private BoolProperty visible;

    private StringProperty caption;

    private ShortProperty level;

    private ShortProperty threshold;

    private StringProperty mode;

    private StringProperty name;

    private StringProperty hint;

    private StringProperty tag;

    private StringProperty note;

    private ShortProperty minimum;

    private ShortProperty maximum;

    private DoubleProperty scale;

    private DoubleProperty offset;

    private ShortProperty gain;

    private ShortProperty bias;

    private IntProperty primary;

    private IntProperty secondary;

    private StringProperty source;

    private StringProperty target;

    #endregion

    /// <summary>
    /// Assigns every field, so each getter returns a non-null object until a setter stores null.
    /// Several fields are paired by a shared group code: title and label, enabled and visible, name
    /// and hint, tag and note, minimum and maximum, scale and offset, gain and bias, primary and
    /// secondary.
    /// </summary>
    public SettingsStore()
    {
        registry = new Dictionary<string, BlockEntity>();
        Entries = new ClonableKykList();
        title = new StringProperty(CadGroupCode.Cad005);
        label = new StringProperty(CadGroupCode.Cad005);
        enabled = new BoolProperty(CadGroupCode.Cad067);
        visible = new BoolProperty(CadGroupCode.Cad067);
        // caption, level, threshold, source and target come from ColumnFactory and are cast. If
        // the factory returns another property type for that code, the cast throws
        // InvalidCastException.
        caption = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad002);
        level = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        threshold = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad071);
        options = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        // The only property created with AttributeFlag.Optional.
        mode = new StringProperty(CadGroupCode.Cad330, AttributeFlag.Optional);
        name = new StringProperty(CadGroupCode.Cad008);
        hint = new StringProperty(CadGroupCode.Cad008);
        tag = new StringProperty(CadGroupCode.Cad006);
        note = new StringProperty(CadGroupCode.Cad006);
        minimum = new ShortProperty(CadGroupCode.Cad062);
        maximum = new ShortProperty(CadGroupCode.Cad062);
        scale = new DoubleProperty(CadGroupCode.Cad048);
        offset = new DoubleProperty(CadGroupCode.Cad048);
        gain = new ShortProperty(CadGroupCode.Cad370);
        bias = new ShortProperty(CadGroupCode.Cad370);
        primary = new IntProperty(CadGroupCode.Cad420);
        secondary = new IntProperty(CadGroupCode.Cad420);
        session = new XDataCollection();
        source = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad001);
        target = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad004);
    }

    #region Public property's

    public IntProperty GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(IntProperty value)
    {
        primary = value;
    }

    public IntProperty GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(IntProperty value)
    {
        secondary = value;
    }

    public ShortProperty GetBias()
    {
        return bias;
    }

    public void SetBias(ShortProperty value)
    {
        bias = value;
    }

    public ShortProperty GetGain()
    {
        return gain;
    }

    public void SetGain(ShortProperty value)
    {
        gain = value;
    }

    public StringProperty GetTarget()
    {
        return target;
    }

    public void SetTarget(StringProperty value)
    {
        target = value;
    }

    public DoubleProperty GetScale()
    {
        return scale;
    }

    public void SetScale(DoubleProperty value)
    {
        scale = value;
    }

    public DoubleProperty GetOffset()
    {
        return offset;
    }

    public void SetOffset(DoubleProperty value)
    {
        offset = value;
    }

    public ShortProperty GetMinimum()
    {
        return minimum;
    }

    public void SetMinimum(ShortProperty value)
    {
        minimum = value;
    }

    public ShortProperty GetMaximum()
    {
        return maximum;
    }

    public void SetMaximum(ShortProperty value)
    {
        maximum = value;
    }

    public Vector3D GetOptions()
    {
        return options;
    }

    public void SetOptions(Vector3D value)
    {
        options = value;
    }

    public ITextStyleNode[] GetEntryArray()
    {
        return Entries.ToArray();
    }

    /// <summary>
    /// Builds a fresh list instead of clearing the old one, then copies the array's items in order.
    /// </summary>
    public void SetEntryArray(ITextStyleNode[] value)
    {
        Entries = new ClonableKykList();
        Entries.AddRange(value);
    }

    /// <summary>
    /// level has no object accessor, only a get and set of its Value, so the ShortProperty built in
    /// the constructor stays in place.
    /// </summary>
    public short GetLevel()
    {
        return level.Value;
    }

    public void SetLevel(short value)
    {
        level.Value = value;
    }

    public ShortProperty GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(ShortProperty value)
    {
        threshold = value;
    }

    /// <summary>
    /// Like the other string and bool Value accessors, these read and write through the held
    /// object, so a setter here never replaces title itself.
    /// </summary>
    public string GetTitle()
    {
        return title.Value;
    }

    public void SetTitle(string value)
    {
        title.Value = value;
    }

    public bool GetVisible()
    {
        return visible.Value;
    }

    public void SetVisible(bool value)
    {
        visible.Value = value;
    }

    public bool GetEnabled()
    {
        return enabled.Value;
    }

    public void SetEnabled(bool value)
    {
        enabled.Value = value;
    }

    public string GetLabel()
    {
        return label.Value;
    }

    public void SetLabel(string value)
    {
        label.Value = value;
    }

    public string GetCaption()
    {
        return caption.Value;
    }

    public void SetCaption(string value)
    {
        caption.Value = value;
    }

    public StringProperty GetSource()
    {
        return source;
    }

    public void SetSource(StringProperty value)
    {
        source = value;
    }

    public StringProperty GetMode()
    {
        return mode;
    }

    public void SetMode(StringProperty value)
    {
        mode = value;
    }

    public string GetName()
    {
        return name.Value;
    }

    public void SetName(string value)
    {
        name.Value = value;
    }

    public StringProperty GetHint()
    {
        return hint;
    }

    public void SetHint(StringProperty value)
    {
        hint = value;
    }

    public StringProperty GetTag()
    {
        return tag;
    }

    public void SetTag(StringProperty value)
    {
        tag = value;
    }

    public StringProperty GetNote()
    {
        return note;
    }

    public void SetNote(StringProperty value)
    {
        note = value;
    }

    public XDataCollection GetSession()
    {
        return session;
    }

    public void SetSession(XDataCollection value)
    {
        session = value;
    }

    /// <summary>
    /// No setter exists; the same dictionary instance is returned on every call.
    /// </summary>
    public Dictionary<string, BlockEntity> GetRegistry()
    {
        return registry;
    }

    #endregion

    public void AddEntry(ITextStyleNode entry)
    {
        Entries.Add(entry);
    }

    /// <summary>
    /// Double dispatch: the visitor's VisitRecord23 receives this store and the useWpf flag
    /// unchanged.
    /// </summary>
    internal void Accept(RecordVisitor visitor, bool useWpf)
    {
        visitor.VisitRecord23(this, useWpf);
    }

    /// <summary>
    /// Internal, unlike AddEntry, so only this assembly can take entries out.
    /// </summary>
    internal void RemoveEntry(ITextStyleNode entry)
    {
        Entries.Remove(entry);
    }
}
