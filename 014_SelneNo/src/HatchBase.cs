/*
 * Abstract base for a gradient style. Subclasses supply every colour, flag, weight, size, swatch,
 * layer, palette and name accessor, plus ApplyStyle. This class owns a changed event and always
 * reports FillKind.Gradient as its policy. Handlers are added and removed without locks, and
 * RaiseChanged notifies the handlers registered at that moment.
 */
using System;
using System.Collections.Generic;


using System;
using SelneNo;
using SelneNo.Shapes;
[Label]
internal abstract class HatchBase : IStyledObject, IPolicyProvider
{
	private EventHandler changed;

	public abstract Color GetColor();

	public abstract void SetColor(Color value);

	public abstract bool GetFlag1();

	public abstract void SetFlag1(bool value);

	public abstract bool GetFlag2();

	public abstract void SetFlag2(bool value);

	public abstract bool GetFlag3();

	public abstract void SetFlag3(bool value);

	public abstract double GetWeight();

	public abstract void SetWeight(double value);

	public abstract int GetIndex();

	public abstract void SetIndex(int value);

	public abstract double GetMinSize();

	public abstract void SetMinSize(double value);

	public abstract double GetMaxSize();

	public abstract void SetMaxSize(double value);

	public abstract IColorStop[] GetSwatches();

	public abstract void SetSwatches(IColorStop[] value);

	public abstract IMetrics[] GetLayers();

	public abstract void SetLayers(IMetrics[] value);

	public abstract GradientShape GetPalette();

	public abstract void SetPalette(GradientShape value);

	public abstract string GetName();

	public abstract void SetName(string value);

	public abstract void ApplyStyle(WmfObjectBase transform);

	/// <summary>
	/// Combine builds a new delegate, and CompareExchange installs it only if the field still holds
	/// the snapshot. Otherwise the loop retries with the value another thread stored, so no
	/// concurrent change is lost.
	/// </summary>
	public void AddChanged(EventHandler handler)
	{
		EventHandler eventHandler = changed;
		EventHandler eventHandler3;
		do
		{
			eventHandler3 = eventHandler;
			EventHandler value = (EventHandler)Delegate.Combine(eventHandler3, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange(ref changed, value, eventHandler3);
		}
		while (eventHandler != eventHandler3);
	}

	/// <summary>
	/// Uses the same retry loop as AddChanged; removing a handler that isn't registered leaves the
	/// list as it was.
	/// </summary>
	public void RemoveChanged(EventHandler handler)
	{
		EventHandler eventHandler = changed;
		EventHandler eventHandler3;
		do
		{
			eventHandler3 = eventHandler;
			EventHandler value = (EventHandler)Delegate.Remove(eventHandler3, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange(ref changed, value, eventHandler3);
		}
		while (eventHandler != eventHandler3);
	}

	public FillKind GetPolicy()
	{
		return FillKind.Gradient;
	}

	private void OnChanged(object sender, EventArgs e)
	{
		RaiseChanged();
	}

	internal void RaiseChanged()
	{
		// Copying to a local first means a concurrent removal can't make the field null between
		// the check and the call.
		EventHandler eventHandler = changed;
		if (eventHandler != null)
		{
			eventHandler(this, EventArgs.Empty);
		}
	}
}
