/*
 * Abstract base for a styled shape whose subclasses supply paired getters and setters for
 * appearance, state, gradient stops, segments, dash kind and text, while the base owns one change
 * event. Handlers are added and removed through lock-free compare-and-swap loops, and RaiseChanged
 * invokes a snapshot of the delegate with the shape as sender. OnPartChanged matches the
 * EventHandler signature so it can forward another object's change notification, and GetSource
 * always reports Gradient.
 */
using System;

[StringValue]
internal abstract class BindableShape : IGraphicStyle, IDataProvider2
{
    private EventHandler changed;

    public abstract ZenviNor.Color GetColor();

    public abstract void SetColor(ZenviNor.Color value);

    public abstract bool IsVisible();

    public abstract void SetVisible(bool value);

    public abstract bool IsLocked();

    public abstract void SetLocked(bool value);

    public abstract bool IsSelected();

    public abstract void SetSelected(bool value);

    public abstract double GetOpacity();

    public abstract void SetOpacity(double value);

    public abstract int GetLayer();

    public abstract void SetLayer(int value);

    public abstract double GetRotation();

    public abstract void SetRotation(double value);

    public abstract double GetScale();

    public abstract void SetScale(double value);

    public abstract IPenSettings[] GetStops();

    public abstract void SetStops(IPenSettings[] value);

    public abstract IScaleSettings[] GetSegments();

    public abstract void SetSegments(IScaleSettings[] value);

    public abstract GradientKind GetDash();

    public abstract void SetDash(GradientKind value);

    public abstract string GetText();

    public abstract void SetText(string value);

    public abstract void SetContainerSegment(ContainerSegment value);

    public void AddChangedHandler(EventHandler handler)
    {
        var obj = changed;
        EventHandler value;
        EventHandler eh;
        // CompareExchange writes the combined delegate only if the field still holds the snapshot
        // eh; it returns the value it found, so a mismatch means another thread changed the list
        // and the loop retries with that newer value.
        do
        {
            eh = obj;
            value = (EventHandler)Delegate.Combine(eh, handler);
            obj = System.Threading.Interlocked.CompareExchange(ref changed, value, eh);
        }
        while (obj != eh);
    }

    public void RemoveChangedHandler(EventHandler handler)
    {
        var obj = changed;
        EventHandler value;
        EventHandler eh;
        do
        {
            eh = obj;
            value = (EventHandler)Delegate.Remove(eh, handler);
            obj = System.Threading.Interlocked.CompareExchange(ref changed, value, eh);
        }
        while (obj != eh);
    }

    public PaintType GetSource()
    {
        return PaintType.Gradient;
    }

    private void OnPartChanged(object sender, EventArgs e)
    {
        RaiseChanged();
    }

    internal void RaiseChanged()
    {
        // Copying to a local first keeps a concurrent removal between the null check and the call
        // from causing a null invocation.
        var eh = changed;
        if (eh == null)
            return;
        eh(this, EventArgs.Empty);
    }
}
