/*
 * Abstract base whose subclasses supply accessor pairs for name, label, description, timestamp and
 * location. It also adds a label snapshot on top of the base class's load and reset steps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal abstract class CachingItem : ComparisonNode3
{
    private string savedLabel;
    private bool labelSaved;

    internal abstract string GetName();
    internal abstract void SetName(string value);
    internal abstract string GetLabel();
    internal abstract void SetLabel(string value);
    internal abstract string GetDescription();
    internal abstract void SetDescription(string value);
    internal abstract DateTime GetTimestamp();
    internal abstract void SetTimestamp(DateTime value);
    internal abstract PointF GetLocation();
    internal abstract void SetLocation(PointF value);
    internal override void EnsureLoaded()
    {
        base.EnsureLoaded();
        // Only the first call after a reset captures the label, so later calls keep the original
        // value even if the label has changed since.
        if (!this.labelSaved)
        {
            this.savedLabel = this.GetLabel();
            this.labelSaved = true;
        }
    }
    internal override void __n32a2dbd8f680cf00dffddad9()
    {
        base.__n32a2dbd8f680cf00dffddad9();
        // Puts the captured label back and clears the flag, so the next EnsureLoaded takes a fresh
        // snapshot.
        if (this.labelSaved)
        {
            this.SetLabel(this.savedLabel);
            this.savedLabel = null;
            this.labelSaved = false;
        }
    }
}
