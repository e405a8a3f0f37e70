/*
 * Holds a fill's color, kind, width and dash style, and raises a change event whenever a setter
 * actually alters a value. FromTree reads these four values by key from a descriptor block's
 * children. BuildTree writes them back as a block with one child per value, and BuildCurrentTree
 * does this for the current values. Fill kinds map to and from a single string, so only
 * FillKind.Insert survives a round trip.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class FillStyle : IPenSettings
{
    private Color color;

    private FillKind fillKind;

    private int width;

    private int dashStyle;

    private EventHandler changed;

    /// <summary>
    /// Adds a handler without locking: it combines the handler with the current delegate and
    /// retries the compare-exchange until no other thread has replaced the delegate in between.
    /// </summary>
    internal void AddChanged(EventHandler handler)
    {
        object obj = changed;
        EventHandler eventHandler;
        do
        {
            eventHandler = (EventHandler)obj;
            EventHandler value = (EventHandler)Delegate.Combine(eventHandler, handler);
            obj = global::System.Threading.Interlocked.CompareExchange<EventHandler>(ref changed, value, eventHandler);
        }
        while (!object.ReferenceEquals(obj, eventHandler));
    }

    /// <summary>
    /// Uses the same retry loop as AddChanged, but with Delegate.Remove.
    /// </summary>
    internal void RemoveChanged(EventHandler handler)
    {
        object obj = changed;
        EventHandler eventHandler;
        do
        {
            eventHandler = (EventHandler)obj;
            EventHandler value = (EventHandler)Delegate.Remove(eventHandler, handler);
            obj = global::System.Threading.Interlocked.CompareExchange<EventHandler>(ref changed, value, eventHandler);
        }
        while (!object.ReferenceEquals(obj, eventHandler));
    }

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color value)
    {
        // Equal values return early, so assigning the current value raises no event; the other
        // setters behave the same way.
        if (color == value)
        {
            return;
        }
        color = value;
        OnChanged();
    }

    public FillKind GetFillKind()
    {
        return fillKind;
    }

    public void SetFillKind(FillKind value)
    {
        if (fillKind == value)
        {
            return;
        }
        fillKind = value;
        OnChanged();
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        if (width == value)
        {
            return;
        }
        width = value;
        OnChanged();
    }

    public int GetDashStyle()
    {
        return dashStyle;
    }

    public void SetDashStyle(int value)
    {
        if (dashStyle == value)
        {
            return;
        }
        dashStyle = value;
        OnChanged();
    }

    /// <summary>
    /// Children are matched by key string and unknown keys are skipped. A known key holding an
    /// unexpected record type throws from the cast. Missing keys leave the default field values.
    /// </summary>
    public static FillStyle FromTree(PsdResourceBlock block)
    {
        FillStyle style = new FillStyle();
        for (int i = 0; i < block.GetChildren().Length; i++)
        {
            ContainerSegment segment = block.GetChildren()[i];
            string key = segment.GetHeader().GetString2();
            if (!(key == ResourceStrings2.GetString(-923671110)))
            {
                if (!(key == ResourceStrings2.GetString(-923390619)))
                {
                    if (!(key == ResourceStrings2.GetString(-923793142)))
                    {
                        if (!(key == ResourceStrings2.GetString(-923793121)))
                        {
                            continue;
                        }
                        IntegerRecord dashRecord = (IntegerRecord)segment;
                        style.SetDashStyle(dashRecord.GetValue());
                        continue;
                    }
                    IntegerRecord widthRecord = (IntegerRecord)segment;
                    style.SetWidth(widthRecord.GetValue());
                    continue;
                }
                DualStringLayer kindLayer = (DualStringLayer)segment;
                style.SetFillKind(ParseFillKind(kindLayer));
                continue;
            }
            PsdResourceBlock colorBlock = (PsdResourceBlock)segment;
            style.SetColor(PsdDescriptorMapper.ReadColorDescriptor(colorBlock));
        }
        return style;
    }

    public static FillKind ParseFillKind(DualStringLayer layer)
    {
        // Only one caption is recognized; any other caption raises FormatException.
        if (layer.Caption.GetString2() == ResourceStrings2.GetString(-923793147))
        {
            return FillKind.Insert;
        }
        throw new FormatException(ResourceStrings2.GetString(-923791485));
    }

    public static ContainerSegment BuildTree(Color color, int width, int dashStyle, FillKind fillKind)
    {
        CadName name = new CadName(ResourceStrings2.GetString(-923793114));
        CadName className = new CadName(ResourceStrings2.GetString(-923793109));
        string key = ResourceStrings2.GetString(-923292694);
        // Children are ordered color, fill kind, width, dash style; FromTree does not depend on
        // this order because it matches by key.
        ContainerSegment[] children = new ContainerSegment[4];
        children[0] = PsdDescriptorMapper.CreateRgbDescriptor(color.R, color.G, color.B);
        // The fill-kind layer uses the same key for both names, and FromTree looks for that key.
        children[1] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923390619)), new CadName(ResourceStrings2.GetString(-923390619)), new CadName(FormatFillKind(fillKind)));
        IntegerRecord widthRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923793142)));
        widthRecord.SetValue(width);
        children[2] = widthRecord;
        IntegerRecord dashRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923793121)));
        dashRecord.SetValue(dashStyle);
        children[3] = dashRecord;
        return new PsdResourceBlock(name, className, key, children);
    }

    public ContainerSegment BuildCurrentTree()
    {
        return BuildTree(GetColor(), GetWidth(), GetDashStyle(), GetFillKind());
    }

    /// <summary>
    /// Inverse of ParseFillKind: any kind other than Insert throws FormatException, so BuildTree
    /// fails for it.
    /// </summary>
    private static string FormatFillKind(FillKind fillKind)
    {
        if (fillKind == FillKind.Insert)
        {
            return ResourceStrings2.GetString(-923793147);
        }
        throw new FormatException(ResourceStrings2.GetString(-923791485));
    }

    private void OnChanged()
    {
        // Copying the delegate first means that a handler removed on another thread between the
        // check and the call cannot lead to a null invocation.
        EventHandler handler = changed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }
}
