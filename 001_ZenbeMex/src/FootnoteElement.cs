/// <summary>
/// Holds a footnote node's settings in a keyed property collection, with each typed getter and
/// setter casting through GetValue and SetValue, which turn the SettingKey into an int. The static
/// constructor fills one shared Defaults instance once with initial values. Every instance built
/// after that passes an OwnerLink to Defaults into its own collection through ajlu. Copy and Clone
/// return a memberwise duplicate whose property collection is replaced, and Accept hands the node
/// to the visitor's Visit overload.
/// </summary>
internal sealed class FootnoteElement : BaseNode
{
    internal FootnoteElement()
    {
        properties.ajlu(new OwnerLink(Defaults));
    }

    /// <summary>
    /// C# runs this before the first instance is created, so the new FootnoteElement() here runs
    /// its constructor while Defaults is still null, and that instance's OwnerLink holds a null
    /// owner.
    /// </summary>
    static FootnoteElement()
    {
        Defaults = new FootnoteElement();
        Defaults.SetValue(SettingKey.Enabled, false);
        // Timeout and Interval both start as OptionValue(-1), while Enabled and Compressed start
        // false.
        Defaults.SetValue(SettingKey.Timeout, new OptionValue(-1));
        Defaults.SetValue(SettingKey.Interval, new OptionValue(-1));
        Defaults.SetValue(SettingKey.Compressed, false);
        Defaults.SetValue(SettingKey.Policy, FlagSet09.None);
        Defaults.SetValue(SettingKey.Priority, FlagSet10.Default);
        Defaults.SetValue(SettingKey.Scope, FlagSet11.Default);
        Defaults.SetValue(SettingKey.Format, ChoiceSetTen.None);
        Defaults.SetValue(SettingKey.Location, FlagSet13.Default);
    }

    internal override void Accept(IElementVisitor visitor)
    {
        visitor.Visit(this);
    }

    internal override ItemKind2 Kind
    {
        get { return ItemKind2.Footnote; }
    }

    internal FootnoteElement Copy()
    {
        // MemberwiseClone copies fields shallowly, so without the next line the copy would hold
        // the very same properties reference as this node.
        FootnoteElement copy = (FootnoteElement)MemberwiseClone();
        copy.properties = properties.ajlx();
        if (aozz())
        {
            copy.ackg(aozy());
        }

        return copy;
    }

    internal override BaseNode Clone()
    {
        return Copy();
    }

    internal bool GetEnabled()
    {
        // The cast unboxes whatever GetValue returns, so a stored value of another type throws
        // InvalidCastException and a null throws NullReferenceException; the other typed getters
        // cast the same way.
        return (bool)GetValue(SettingKey.Enabled);
    }

    internal void SetEnabled(bool value)
    {
        SetValue(SettingKey.Enabled, value);
    }

    internal OptionValue GetTimeout()
    {
        return (OptionValue)GetValue(SettingKey.Timeout);
    }

    internal void SetTimeout(OptionValue value)
    {
        SetValue(SettingKey.Timeout, value);
    }

    internal OptionValue GetInterval()
    {
        return (OptionValue)GetValue(SettingKey.Interval);
    }

    internal void SetInterval(OptionValue value)
    {
        SetValue(SettingKey.Interval, value);
    }

    internal bool GetCompressed()
    {
        return (bool)GetValue(SettingKey.Compressed);
    }

    internal void SetCompressed(bool value)
    {
        SetValue(SettingKey.Compressed, value);
    }

    internal FlagSet09 GetPolicy()
    {
        return (FlagSet09)GetValue(SettingKey.Policy);
    }

    internal void SetPolicy(FlagSet09 value)
    {
        SetValue(SettingKey.Policy, value);
    }

    internal FlagSet10 GetPriority()
    {
        return (FlagSet10)GetValue(SettingKey.Priority);
    }

    internal void SetPriority(FlagSet10 value)
    {
        SetValue(SettingKey.Priority, value);
    }

    internal FlagSet11 GetScope()
    {
        return (FlagSet11)GetValue(SettingKey.Scope);
    }

    internal void SetScope(FlagSet11 value)
    {
        SetValue(SettingKey.Scope, value);
    }

    internal ChoiceSetTen GetFormat()
    {
        return (ChoiceSetTen)GetValue(SettingKey.Format);
    }

    internal void SetFormat(ChoiceSetTen value)
    {
        SetValue(SettingKey.Format, value);
    }

    internal FlagSet13 GetLocation()
    {
        return (FlagSet13)GetValue(SettingKey.Location);
    }

    internal void SetLocation(FlagSet13 value)
    {
        SetValue(SettingKey.Location, value);
    }

    internal object GetValue(SettingKey key)
    {
        // The enum key is converted to its int value, and that int is the key the collection uses.
        return properties.ajlu((int)key);
    }

    internal void SetValue(SettingKey key, object objValue)
    {
        properties.ajlu((int)key, objValue);
    }

    internal object GetRaw(SettingKey key)
    {
        return properties.ajlv((int)key);
    }

    internal bool HasValue(SettingKey key)
    {
        return properties.ajlw((int)key);
    }

    /// <summary>
    /// Uses the same ajlu overload as the constructor, so it passes a link to the given owner
    /// instead of Defaults.
    /// </summary>
    internal void AttachOwner(FootnoteElement owner)
    {
        properties.ajlu(new OwnerLink(owner));
    }

    private static readonly FootnoteElement Defaults;

    /// <summary>
    /// Not readonly because Copy assigns a new collection on the clone.
    /// </summary>
    private INodeCollection properties = new EmptyPropertyBag();
    /// <summary>
    /// In the shown code the link only stores the owner reference, and nothing here reads it back.
    /// </summary>
    private sealed class OwnerLink : ISnapshotable
    {
        public OwnerLink(FootnoteElement owner)
        {
            this.owner = owner;
        }

        private FootnoteElement owner;
    }
}
