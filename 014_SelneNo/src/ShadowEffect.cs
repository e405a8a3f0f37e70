/*
 * Models a colour stop with a colour, style, offset and index, and raises a change event whenever
 * a setter actually changes a value. Parse builds one from a named group record by matching each
 * child's name text against four string-table keys and casting the child to the record type that
 * key expects. Build and ToElement go the other way and emit four children in a fixed order. In
 * both directions the style is limited to the single ColorStopMode value bwze.
 */
using System;
using SelneNo;

[Label]
internal sealed class ShadowEffect : IColorStop
{
    /// <summary>
    /// Lock-free subscription: the handler is combined with a snapshot of the current delegate, and
    /// CompareExchange installs the result only if the field still holds that snapshot. If another
    /// thread changed the field in the meantime, the loop retries with the newer value.
    /// </summary>
    internal void AddChangedHandler(EventHandler handler)
    {
        EventHandler eventHandler = changed;
        EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler value = (EventHandler)Delegate.Combine(eventHandler2, handler);
            eventHandler = global::System.Threading.Interlocked.CompareExchange(ref changed, value, eventHandler2);
        }
        while (eventHandler != eventHandler2);
    }

    /// <summary>
    /// Same retry loop using Delegate.Remove; removing a handler that was never added leaves the
    /// delegate unchanged.
    /// </summary>
    internal void RemoveChangedHandler(EventHandler handler)
    {
        EventHandler eventHandler = changed;
        EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler value = (EventHandler)Delegate.Remove(eventHandler2, handler);
            eventHandler = global::System.Threading.Interlocked.CompareExchange(ref changed, value, eventHandler2);
        }
        while (eventHandler != eventHandler2);
    }

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color value)
    {
        // Equal values return early, so OnChanged fires only on a real change; every setter uses
        // the same guard.
        if (color == value)
        {
            return;
        }

        color = value;
        OnChanged();
    }

    public ColorStopMode GetStyle()
    {
        return style;
    }

    public void SetStyle(ColorStopMode value)
    {
        if (style == value)
        {
            return;
        }

        style = value;
        OnChanged();
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        if (offset == value)
        {
            return;
        }

        offset = value;
        OnChanged();
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        if (index == value)
        {
            return;
        }

        index = value;
        OnChanged();
    }

    public static ShadowEffect Parse(NamedGroupRecord record)
    {
        ShadowEffect effect = new ShadowEffect();
        // Children with unrecognised names are skipped, and missing keys leave their field at its
        // default. The effect is new and has no handlers, so the setter calls raise no events. A
        // child whose name matches but whose type differs makes the cast throw
        // InvalidCastException.
        for (int i = 0; i < record.GetChildren().Length; i++)
        {
            WmfObjectBase child = record.GetChildren()[i];
            string name = child.GetHandler().GetText();
            if (name == StringTable.GetString(1522727203))
            {
                NamedGroupRecord colorRecord = (NamedGroupRecord)child;
                effect.SetColor(PsdDescriptorWriter.ParseColor(colorRecord));
            }
            else if (name == StringTable.GetString(1522727392))
            {
                DualChildRecord styleRecord = (DualChildRecord)child;
                effect.SetStyle(ParseStyle(styleRecord));
            }
            else if (name == StringTable.GetString(1522722223))
            {
                HeaderRecord2 offsetRecord = (HeaderRecord2)child;
                // The offset and the index are both carried in a record's header flags, the same
                // way Build writes them.
                effect.SetOffset(offsetRecord.GetHeaderFlags());
            }
            else if (name == StringTable.GetString(1522722192))
            {
                HeaderRecord2 indexRecord = (HeaderRecord2)child;
                effect.SetIndex(indexRecord.GetHeaderFlags());
            }
        }

        return effect;
    }

    public static ColorStopMode ParseStyle(DualChildRecord record)
    {
        // Only one style text is recognised; any other right-child text throws
        // PsdFormatException2.
        if (record.GetRightChild().GetText() == StringTable.GetString(1522722234))
        {
            return ColorStopMode.bwze;
        }

        throw new PsdFormatException2(StringTable.GetString(1522721572));
    }

    public static WmfObjectBase Build(Color color, int offset, int index, ColorStopMode style)
    {
        PrefixedValue name = new PrefixedValue(StringTable.GetString(1522722267));
        PrefixedValue className = new PrefixedValue(StringTable.GetString(1522722252));
        string key = StringTable.GetString(1523033245);
        // The children are colour, style, offset and index, in that order. The style, offset and
        // index records reuse the string-table names that Parse matches, so Parse can read back
        // those three fields from ToElement output.
        WmfObjectBase[] children = new WmfObjectBase[4];
        // Only the R, G and B components are passed to the RGB record.
        children[0] = PsdDescriptorWriter.CreateRgbRecord(color.R, color.G, color.B);
        children[1] = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522727392)), new PrefixedValue(StringTable.GetString(1522727392)), new PrefixedValue(GetStyleText(style)));
        var offsetRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522722223)));
        offsetRecord.SetHeaderFlags(offset);
        children[2] = offsetRecord;
        var indexRecord = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522722192)));
        indexRecord.SetHeaderFlags(index);
        children[3] = indexRecord;
        return new NamedGroupRecord(name, className, key, children);
    }

    public WmfObjectBase ToElement()
    {
        return Build(GetColor(), GetOffset(), GetIndex(), GetStyle());
    }

    private static string GetStyleText(ColorStopMode value)
    {
        if (value == ColorStopMode.bwze)
        {
            return StringTable.GetString(1522722234);
        }

        throw new PsdFormatException2(StringTable.GetString(1522721572));
    }

    private void OnChanged()
    {
        // Copying the delegate to a local first means an unsubscribe on another thread between the
        // null check and the call cannot lead to invoking null.
        var eventHandler = changed;
        if (eventHandler != null)
        {
            eventHandler(this, global::System.EventArgs.Empty);
        }
    }

    private Color color;

    private ColorStopMode style;

    private int offset;

    private int index;

    private EventHandler changed;
}
