/*
 * Holds three serialized settings, a scale, a depth and a priority, and raises a changed event
 * whenever a setter actually alters one. FromDocument rebuilds an instance from a NamedGroupRecord
 * by matching each child's key text against three string-table keys. ToSettingsGroup goes the
 * other way through BuildSettingsGroup, writing the scale as a percent NumberProperty and the two
 * integers as HeaderRecord2 flags under the same keys. Loading in FromDocument goes through the
 * setters, but the new instance has no handlers yet, so nothing is notified.
 */
using System;
using System.Threading;

[Configuration(FormatKind.Explicit)]
[Label]
internal sealed class BorderSettings : IMetrics
{
    [Serialized]
    private double scale;
    [Serialized]
    private int depth;
    [Serialized]
    private int priority;
    private EventHandler changed;

    public BorderSettings()
    {
    }

    /// <summary>
    /// Adds the handler without a lock. It combines against a snapshot, then retries through
    /// CompareExchange until no other thread has replaced the delegate in between, so concurrent
    /// adds and removes don't lose each other's handlers.
    /// </summary>
    internal void AddChangedHandler(EventHandler handler)
    {
        EventHandler current = changed;
        EventHandler expected;
        do
        {
            expected = current;
            EventHandler combined = (EventHandler)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange(ref changed, combined, expected);
        }
        while (!ReferenceEquals(current, expected));
    }

    /// <summary>
    /// Removing a handler that was never added leaves the delegate as it was, so the exchange
    /// succeeds on the first pass and nothing changes.
    /// </summary>
    internal void RemoveChangedHandler(EventHandler handler)
    {
        EventHandler current = changed;
        EventHandler expected;
        do
        {
            expected = current;
            EventHandler remaining = (EventHandler)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange(ref changed, remaining, expected);
        }
        while (!ReferenceEquals(current, expected));
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        // Differences under 0.0001 count as no change. For example, setting 1.00005 when the scale
        // is 1.0 neither stores the value nor raises the event.
        if (Math.Abs(scale - value) < 0.0001)
        {
            return;
        }

        scale = value;
        OnChanged();
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        if (depth == value)
        {
            return;
        }

        depth = value;
        OnChanged();
    }

    public int GetPriority()
    {
        return priority;
    }

    public void SetPriority(int value)
    {
        if (priority == value)
        {
            return;
        }

        priority = value;
        OnChanged();
    }

    public static BorderSettings FromDocument(NamedGroupRecord document)
    {
        BorderSettings result = new BorderSettings();
        for (int i = 0; i < document.GetChildren().Length; i++)
        {
            WmfObjectBase child = document.GetChildren()[i];
            string key = child.GetHandler().GetText();
            // Children whose key matches none of the three are ignored. A key seen twice lets the
            // later child overwrite the earlier value, and a missing key leaves that setting at 0.
            if (key == StringTable.GetString(1522722190))
            {
                result.SetScale(((NumberProperty)child).GetValue());
            }
            else if (key == StringTable.GetString(1522722223))
            {
                result.SetDepth(((HeaderRecord2)child).GetHeaderFlags());
            }
            else if (key == StringTable.GetString(1522722192))
            {
                result.SetPriority(((HeaderRecord2)child).GetHeaderFlags());
            }
        }

        return result;
    }

    public static WmfObjectBase BuildSettingsGroup(double scale, int depth, int priority)
    {
        // These keys are the ones FromDocument matches, so a group built here reads back to the
        // same three values.
        PrefixedValue name = new PrefixedValue(StringTable.GetString(1522722267));
        PrefixedValue className = new PrefixedValue(StringTable.GetString(1522722181));
        string title = StringTable.GetString(1523033245);
        WmfObjectBase[] children = new WmfObjectBase[3];
        NumberProperty scaleProperty = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
        scaleProperty.SetUnit(LengthUnit.Percent);
        scaleProperty.SetValue(scale);
        children[0] = scaleProperty;
        HeaderRecord2 depthProperty = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522722223)));
        depthProperty.SetHeaderFlags(depth);
        children[1] = depthProperty;
        HeaderRecord2 priorityProperty = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522722192)));
        priorityProperty.SetHeaderFlags(priority);
        children[2] = priorityProperty;
        return new NamedGroupRecord(name, className, title, children);
    }

    public WmfObjectBase ToSettingsGroup()
    {
        return BuildSettingsGroup(GetScale(), GetDepth(), GetPriority());
    }

    private void OnChanged()
    {
        // The delegate is copied to a local first, so a handler removed on another thread between
        // the check and the call cannot leave a null to invoke.
        EventHandler handler = changed;
        if (handler != null)
        {
            handler.Invoke(this, EventArgs.Empty);
        }
    }
}
