/*
 * Immutable record of a version block, identifier, optional key and extra block, a fallback flag
 * and an ordered map, which ToSequence writes out as a six-slot sequence. Instances come from this
 * constructor or from an ArgumentList parsed from an object or a source stream.
 */
using System;

internal sealed partial class SerializedState2 : NodeBase2
{
    private readonly HeaderBlock version;
    private readonly IdentifierNode identifier;
    private readonly ResourceKey2 key;
    private readonly HeaderBlock extra;
    private readonly FontSource flag;
    private readonly OrderedMap2 entries;

    public SerializedState2(IdentifierNode identifier, ResourceKey2 key, HeaderBlock extra, FontSource flag, OrderedMap2 entries)
    {
        // This constructor starts version as HeaderBlock.Empty whatever the other arguments.
        version = HeaderBlock.Empty;
        this.identifier = identifier ?? throw new ArgumentNullException(StringTable2.Lookup(-2077965602));
        this.key = key;
        this.extra = extra;
        // A null flag falls back to FontSource.DefaultValue, so ToSequence can call flag.IsTrue
        // without a null check.
        this.flag = flag ?? FontSource.DefaultValue;
        this.entries = entries;
    }

    public static SerializedState2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        // An existing instance is returned as is rather than parsed again.
        SerializedState2 state = value as SerializedState2;
        if (state != null)
        {
            return state;
        }
        return new SerializedState2(ArgumentList.Parse(value));
    }

    public static SerializedState2 Create(SourceStream source, bool explicitTagging)
    {
        return new SerializedState2(ArgumentList.Parse(source, explicitTagging));
    }

    public static SerializedState2 CreateAlternate(SourceStream source, bool explicitTagging)
    {
        return new SerializedState2(ArgumentList.ParseAlternate(source, explicitTagging));
    }

    public HeaderBlock GetPrimaryValue()
    {
        return version;
    }

    public IdentifierNode GetSourceObject()
    {
        return identifier;
    }

    public ResourceKey2 GetSecondaryValue()
    {
        return key;
    }

    public HeaderBlock GetTertiaryValue()
    {
        return extra;
    }

    public FontSource GetFallbackPolicy()
    {
        return flag;
    }

    public OrderedMap2 GetExtraState()
    {
        return entries;
    }

    public override AsnObject ToSequence()
    {
        ItemList5 items = new ItemList5(6);
        items.Add(version, identifier);
        items.AddOptional(key, extra);
        // The flag is written only when IsTrue, so a false flag leaves no item in the sequence.
        if (flag.IsTrue())
        {
            items.Add(flag);
        }
        items.Add(false, 0, entries);
        return new ValueCollection2(items);
    }
}
