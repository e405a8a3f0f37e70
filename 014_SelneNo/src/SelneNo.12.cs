/*
 * Holds two kinds of CAD record data: ChannelState registers typed columns with ColumnFactory and
 * exposes their values and several lists, and SignalBank keeps one property object per group code
 * and fills them from a stream of attributes. ChannelState's constructor must run before any
 * scalar getter or setter, because those read and write the Value of the property objects it
 * creates. ChannelState.Accept hands the record to a RecordVisitor. SignalBank.Route takes the
 * current attribute, stores each one whose code matches the next check in a fixed sequence, pulls
 * the following attribute from an IPaintSource, and returns the first attribute it did not
 * consume.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class ChannelState : DwgObjectBase
{
    /// <summary>
    /// These three integer lists have no column registration; they exist only as in-memory lists
    /// and are swapped whole by their setters.
    /// </summary>
    private List<int> codes;
    private List<int> marks;
    private List<int> keys;

    public ChannelState()
    {
        // The decoded name groups the six columns created next; it is reassigned further down, so
        // only the columns registered before that point share it.
        string groupName = StringDecoder.DecodeString(312965259);
        // Each result is cast to the property type its field expects, so an InvalidCastException
        // is thrown here if the factory returns another type for a code.
        caption = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, groupName);
        rank = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, groupName);
        summary = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, groupName);
        level = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, groupName);
        mode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, groupName);
        ratio = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, groupName);
        // A second group name for the next two registrations; the first name no longer applies
        // after this line.
        groupName = StringDecoder.DecodeString(312961437);
        // The returned columns are not stored in any field, so they are reachable only through
        // whatever registration ColumnFactory keeps for this object.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad005, this, groupName);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, this, groupName);
        // Every list starts empty instead of null, so callers can add to it straight after
        // construction; a setter can still replace it with null.
        SetItems(new List<DoubleProperty>());
        SetWidgets(new List<ShortProperty>());
        SetGadgets(new List<ShortProperty>());
        SetLabels(new List<StringProperty>());
        SetSources(new List<DoubleProperty>());
        SetSinks(new List<DoubleProperty>());
        SetRoutes(new List<DoubleProperty>());
        SetFilters(new List<DoubleProperty>());
        SetTags(new List<StringProperty>());
        SetCodes(new List<int>());
        SetMarks(new List<int>());
        SetKeys(new List<int>());
    }

    /// <summary>
    /// List getters return the live list rather than a copy, so changes a caller makes are seen by
    /// this object and by anyone else holding it.
    /// </summary>
    public List<int> GetKeys() => keys;

    public void SetKeys(List<int> value) => keys = value;

    public List<int> GetMarks() => marks;

    public void SetMarks(List<int> value) => marks = value;

    public List<int> GetCodes() => codes;

    public void SetCodes(List<int> value) => codes = value;

    /// <summary>
    /// Scalar accessors read and write the Value of a registered property object, not a plain
    /// field, so a set is visible to anything sharing that object.
    /// </summary>
    public short GetLevel() => level.Value;

    public void SetLevel(short value) => level.Value = value;

    public List<DoubleProperty> GetItems() => items;

    public void SetItems(List<DoubleProperty> value) => items = value;

    public string GetSummary() => summary.Value;

    public void SetSummary(string value) => summary.Value = value;

    public short GetRank() => rank.Value;

    public void SetRank(short value) => rank.Value = value;

    public List<ShortProperty> GetWidgets() => widgets;

    public void SetWidgets(List<ShortProperty> value) => widgets = value;

    public string GetCaption() => caption.Value;

    public void SetCaption(string value) => caption.Value = value;

    public short GetMode() => mode.Value;

    public void SetMode(short value) => mode.Value = value;

    public List<DoubleProperty> GetRoutes() => routes;

    public void SetRoutes(List<DoubleProperty> value) => routes = value;

    public List<DoubleProperty> GetFilters() => filters;

    public void SetFilters(List<DoubleProperty> value) => filters = value;

    public double GetRatio() => ratio.Value;

    public void SetRatio(double value) => ratio.Value = value;

    public List<DoubleProperty> GetSinks() => sinks;

    public void SetSinks(List<DoubleProperty> value) => sinks = value;

    public List<DoubleProperty> GetSources() => sources;

    public void SetSources(List<DoubleProperty> value) => sources = value;

    public List<ShortProperty> GetGadgets() => gadgets;

    public void SetGadgets(List<ShortProperty> value) => gadgets = value;

    public List<StringProperty> GetLabels() => labels;

    public void SetLabels(List<StringProperty> value) => labels = value;

    public List<StringProperty> GetTags() => tags;

    public void SetTags(List<StringProperty> value) => tags = value;

    /// <summary>
    /// Double dispatch: the visitor's VisitRecord66 overload receives this record with its concrete
    /// type, so no type test is needed on the visitor side.
    /// </summary>
    internal override void Accept(RecordVisitor visitor) => visitor.VisitRecord66(this);
}

[Tag]
internal sealed partial class SignalBank
{
    /// <summary>
    /// Each field gets a fresh property bound to one group code; Route relies on these codes
    /// matching the checks it runs, so a code changed here must also change there.
    /// </summary>
    public SignalBank()
    {
        label = new StringProperty(CadGroupCode.Cad007);
        ratio = new DoubleProperty(CadGroupCode.Cad140);
        width = new ShortProperty(CadGroupCode.Cad170);
        height = new ShortProperty(CadGroupCode.Cad062);
        depth = new ShortProperty(CadGroupCode.Cad063);
        offset = new ShortProperty(CadGroupCode.Cad283);
        handler = new IntProperty(CadGroupCode.Cad090);
        validator = new IntProperty(CadGroupCode.Cad091);
        description = new StringProperty(CadGroupCode.Cad001);
        flags = new ShortProperty(CadGroupCode.Cad274);
        mode = new ShortProperty(CadGroupCode.Cad284);
        level = new ShortProperty(CadGroupCode.Cad064);
        rank = new ShortProperty(CadGroupCode.Cad275);
        weight = new ShortProperty(CadGroupCode.Cad285);
        slot = new ShortProperty(CadGroupCode.Cad065);
        tier = new ShortProperty(CadGroupCode.Cad276);
        gain = new ShortProperty(CadGroupCode.Cad286);
        limit = new ShortProperty(CadGroupCode.Cad066);
        step = new ShortProperty(CadGroupCode.Cad277);
        bias = new ShortProperty(CadGroupCode.Cad287);
        span = new ShortProperty(CadGroupCode.Cad067);
        phase = new ShortProperty(CadGroupCode.Cad278);
        turn = new ShortProperty(CadGroupCode.Cad288);
        window = new ShortProperty(CadGroupCode.Cad068);
        delay = new ShortProperty(CadGroupCode.Cad279);
        scale = new ShortProperty(CadGroupCode.Cad289);
        total = new ShortProperty(CadGroupCode.Cad069);
    }

    /// <summary>
    /// Getters return the property object itself, unlike ChannelState's value getters, so callers
    /// can read or assign its contents directly.
    /// </summary>
    public StringProperty GetDescription() => description;

    /// <summary>
    /// Replacing a property object redirects where Route stores later attributes for that code;
    /// passing null makes Route throw a NullReferenceException when that code arrives.
    /// </summary>
    public void SetDescription(StringProperty value) => description = value;

    public StringProperty GetLabel() => label;

    public void SetLabel(StringProperty value) => label = value;

    public DoubleProperty GetRatio() => ratio;

    public void SetRatio(DoubleProperty value) => ratio = value;

    public ShortProperty GetWidth() => width;

    public void SetWidth(ShortProperty value) => width = value;

    public ShortProperty GetHeight() => height;

    public void SetHeight(ShortProperty value) => height = value;

    public ShortProperty GetDepth() => depth;

    public void SetDepth(ShortProperty value) => depth = value;

    public ShortProperty GetOffset() => offset;

    public void SetOffset(ShortProperty value) => offset = value;

    public IntProperty GetHandler() => handler;

    public void SetHandler(IntProperty value) => handler = value;

    public IntProperty GetValidator() => validator;

    public void SetValidator(IntProperty value) => validator = value;

    public ShortProperty GetFlags() => flags;

    public void SetFlags(ShortProperty value) => flags = value;

    public ShortProperty GetMode() => mode;

    public void SetMode(ShortProperty value) => mode = value;

    public ShortProperty GetLevel() => level;

    public void SetLevel(ShortProperty value) => level = value;

    public ShortProperty GetRank() => rank;

    public void SetRank(ShortProperty value) => rank = value;

    public ShortProperty GetWeight() => weight;

    public void SetWeight(ShortProperty value) => weight = value;

    public ShortProperty GetSlot() => slot;

    public void SetSlot(ShortProperty value) => slot = value;

    public ShortProperty GetTier() => tier;

    public void SetTier(ShortProperty value) => tier = value;

    public ShortProperty GetGain() => gain;

    public void SetGain(ShortProperty value) => gain = value;

    public ShortProperty GetLimit() => limit;

    public void SetLimit(ShortProperty value) => limit = value;

    public ShortProperty GetStep() => step;

    public void SetStep(ShortProperty value) => step = value;

    public ShortProperty GetBias() => bias;

    public void SetBias(ShortProperty value) => bias = value;

    public ShortProperty GetSpan() => span;

    public void SetSpan(ShortProperty value) => span = value;

    public ShortProperty GetPhase() => phase;

    public void SetPhase(ShortProperty value) => phase = value;

    public ShortProperty GetTurn() => turn;

    public void SetTurn(ShortProperty value) => turn = value;

    public ShortProperty GetWindow() => window;

    public void SetWindow(ShortProperty value) => window = value;

    public ShortProperty GetDelay() => delay;

    public void SetDelay(ShortProperty value) => delay = value;

    public ShortProperty GetScale() => scale;

    public void SetScale(ShortProperty value) => scale = value;

    public ShortProperty GetTotal() => total;

    public void SetTotal(ShortProperty value) => total = value;

    /// <summary>
    /// The checks are separate ifs, not else-ifs, so one call can consume a run of attributes,
    /// provided they arrive in this exact order. For example, Cad007 then Cad140 then Cad001 fills
    /// label, ratio and description, because Cad001 is tested after Cad091. A later attribute whose
    /// check comes earlier in the chain, such as Cad007 arriving after Cad140, matches nothing
    /// further and is returned to the caller. Each code is consumed at most once per call.
    /// </summary>
    internal CadAttribute Route(CadAttribute attribute, IPaintSource source)
    {
        // When the incoming attribute matches no check at all, nothing is assigned, the source is
        // never read, and the same attribute is returned unchanged.
        if (attribute.Attribute == CadGroupCode.Cad007)
        {
            label.Assign(attribute);
            // After a match the source is advanced, so the next check sees the following
            // attribute; without this reassignment the same attribute would be compared against
            // every later code.
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad140)
        {
            ratio.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad170)
        {
            width.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad062)
        {
            height.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad063)
        {
            depth.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad283)
        {
            offset.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        // The two IntProperty fields sit in the middle of the sequence, so their codes have to
        // come after the Cad283 offset to be picked up in the same call.
        if (attribute.Attribute == CadGroupCode.Cad090)
        {
            handler.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad091)
        {
            validator.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        // Cad001 is checked after the integer codes, not first, so a description arriving before
        // the label or ratio ends the run before them.
        if (attribute.Attribute == CadGroupCode.Cad001)
        {
            description.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad274)
        {
            flags.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad284)
        {
            mode.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad064)
        {
            level.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad275)
        {
            rank.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad285)
        {
            weight.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad065)
        {
            slot.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad276)
        {
            tier.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad286)
        {
            gain.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad066)
        {
            limit.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad277)
        {
            step.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad287)
        {
            bias.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad067)
        {
            span.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad278)
        {
            phase.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad288)
        {
            turn.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad068)
        {
            window.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad279)
        {
            delay.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad289)
        {
            scale.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        // Cad069 is the last code tested; after it matches, the next attribute is read and
        // returned without being checked.
        if (attribute.Attribute == CadGroupCode.Cad069)
        {
            total.Assign(attribute);
            attribute = source.GetFirstColor();
        }

        // The returned attribute has already been taken from the source but not stored, so the
        // caller must process it rather than read another one, or it is lost.
        return attribute;
    }
}
