/*
 * Reads marquee metrics from a style source, and parses background-position values.
 * ChannelPairResolver.ReadValue gathers a chain of parsed values into an OptionList. ResolvePair
 * then turns that list into exactly two values, horizontal first and vertical second. Keywords
 * become shared percentage constants, and the pair is swapped when the keywords were written
 * vertical-first. Keyword identity is checked with ReferenceEquals, so the code depends on the
 * registry and the catalog handing out the same shared instances.
 */
using System.Collections.Generic;

internal sealed partial class MarqueeOptions : StyleSourceBase
{
    internal static MarqueeOptions Create(StyleSource source)
    {
        return new MarqueeOptions(source);
    }

    public int LoopCount()
    {
        // The cast to int drops the fraction, so a size of 2.7 gives 2.
        return (int)GetMetric(CssProperty.MarqueeLoop).GetSize();
    }

    public float PlayCount()
    {
        return GetMetric(CssProperty.MarqueePlayCount).GetSize();
    }
}

internal sealed class ChannelPairResolver : TypeNameReader
{
    /// <summary>
    /// Shared by every instance and filled once by the static constructor with five keywords, each
    /// mapped to a shared catalog value.
    /// </summary>
    private static Registry<ValueBase> keywords;

    static ChannelPairResolver()
    {
        keywords = new Registry<ValueBase>();
        keywords.Register(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        keywords.Register(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.Center);
        keywords.Register(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
        keywords.Register(StringDecoder.DecodeString(312694361), ValueCatalog.StandardProperties.Top);
        keywords.Register(StringDecoder.DecodeString(312694383), ValueCatalog.StandardProperties.Bottom);
    }

    public override string GetLabel()
    {
        return StringDecoder.DecodeString(312701001);
    }

    public override CssProperty GetPosition()
    {
        return CssProperty.BackgroundPosition;
    }

    public override bool ShouldSwap()
    {
        return false;
    }

    public override ValueBase CreateDefault()
    {
        // The default position is two zero-percent values, one for each axis.
        OptionList list = new OptionList();
        list.Add(ValueCatalog.StandardProperties.ZeroPercent);
        list.Add(ValueCatalog.StandardProperties.ZeroPercent);
        return list;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return keywords;
    }

    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        OptionList list = new OptionList();
        // The do-while reads the current context before testing it, so the caller must pass a
        // non-null context; the chain is followed until GetNext returns null.
        do
        {
            list.Add(base.ReadValue(context, parseContext));
            context = context.GetNext();
        }
        while (context != null);

        return list;
    }

    public override ValueBase ResolvePair(IDocumentContainer container, ParseContext parseContext, string name, ItemTable items, ValueBase value, int index)
    {
        // Copies into a new list so the caller's OptionList is not changed; the cast throws if the
        // value is not an OptionList.
        List<ValueBase> values = new List<ValueBase>((OptionList)value);
        // A single value is paired with center, so "left" becomes left center and resolves to 0%
        // 50%.
        if (values.Count == 1)
        {
            values.Add(ValueCatalog.StandardProperties.Center);
        }

        // If either value is not a keyword (a length or percentage), the written order is taken as
        // horizontal then vertical.
        if (!IsKeyword(values[0]) || !IsKeyword(values[1]))
        {
            values[0] = this.ResolveHorizontal(values[0]);
            values[1] = this.ResolveVertical(values[1]);
        }
        else if (ReferenceEquals(values[0], ValueCatalog.StandardProperties.Left)
            || ReferenceEquals(values[0], ValueCatalog.StandardProperties.Right)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Top)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Bottom))
        {
            // Both values are keywords and already sit in their own axis slot, e.g. "left top", so
            // the order is kept.
            values[0] = this.ResolveHorizontal(values[0]);
            values[1] = this.ResolveVertical(values[1]);
        }
        else if (ReferenceEquals(values[0], ValueCatalog.StandardProperties.Top)
            || ReferenceEquals(values[0], ValueCatalog.StandardProperties.Bottom)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Left)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Right))
        {
            // Keywords written vertical-first, e.g. "top right", are swapped: right resolves to
            // 100% and top to 0%, giving [100%, 0%]. Temporaries keep both reads from the original
            // slots before either is overwritten.
            ValueBase horizontal = this.ResolveHorizontal(values[1]);
            ValueBase vertical = this.ResolveVertical(values[0]);
            values[0] = horizontal;
            values[1] = vertical;
        }
        else
        {
            // Reached when both keywords are center, e.g. "center center", which gives 50% 50%.
            values[0] = this.ResolveHorizontal(values[0]);
            values[1] = this.ResolveVertical(values[1]);
        }

        return new OptionList((IList<ValueBase>)values);
    }

    private ValueBase ResolveHorizontal(ValueBase value)
    {
        // Non-keyword values such as lengths and percentages pass through unchanged.
        if (!IsKeyword(value))
        {
            return value;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Left))
        {
            return ValueCatalog.StandardProperties.ZeroPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Center))
        {
            return ValueCatalog.StandardProperties.FiftyPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Right))
        {
            return ValueCatalog.StandardProperties.HundredPercent;
        }

        // A keyword that belongs to the other axis fails here; for example "left right" takes the
        // second branch and sends right to ResolveVertical.
        throw ErrorFactory.CreateNameError(value.ToDisplayString());
    }

    private ValueBase ResolveVertical(ValueBase value)
    {
        if (!IsKeyword(value))
        {
            return value;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Top))
        {
            return ValueCatalog.StandardProperties.ZeroPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Center))
        {
            return ValueCatalog.StandardProperties.FiftyPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Bottom))
        {
            return ValueCatalog.StandardProperties.HundredPercent;
        }

        throw ErrorFactory.CreateNameError(value.ToDisplayString());
    }
}
