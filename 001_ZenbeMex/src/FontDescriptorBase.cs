/*
 * Holds per-item display state behind paired get/set methods that share one name: enabled,
 * visible, locked and highlighted flags, name, label, caption, tooltip, a quality value, drawing
 * options and an appearance acceptor. The owner given to the constructor is kept for the object's
 * lifetime and also seeds the first drawing options. Setters store their argument unchecked,
 * except quality, which is range-checked.
 */
using System;

internal abstract class FontDescriptorBase : SettingsHolder, IRootProvider, INamedPair
{
	protected FontDescriptorBase(IChainable rr)
	{
		this.owner = rr;
		this.layout = new DrawingOptions(rr);
	}

	public bool IsEnabled()
	{
		return this.isEnabled;
	}

	public void IsEnabled(bool bool2)
	{
		this.isEnabled = bool2;
	}

	public bool IsVisible()
	{
		return this.isVisible;
	}

	public void IsVisible(bool bool2)
	{
		this.isVisible = bool2;
	}

	public string GetName()
	{
		return this.name;
	}

	public void SetName(string value)
	{
		this.name = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	public int Quality()
	{
		return this.quality;
	}

	public void Quality(int int0)
	{
		// Accepts 0 through 100 inclusive; 101 or -1 throws, and the stored value keeps its
		// previous setting, 95 by default.
		if (int0 < 0 || int0 > 100)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076847359));
		}
		this.quality = int0;
	}

	public bool IsLocked()
	{
		return this.isLocked;
	}

	public void IsLocked(bool bool2)
	{
		this.isLocked = bool2;
	}

	public string Tooltip()
	{
		return this.tooltip;
	}

	public void Tooltip(string string0)
	{
		this.tooltip = string0;
	}

	public DrawingOptions Layout()
	{
		return this.layout;
	}

	public void Layout(DrawingOptions options)
	{
		this.layout = options;
	}

	public IChainable Owner()
	{
		return this.owner;
	}

	public string Caption()
	{
		return this.caption;
	}

	public void Caption(string string0)
	{
		this.caption = string0;
	}

	public IAcceptor GetRoot()
	{
		// Appearance may be set to null, so the getter falls back to the shared default and stores
		// it, which means this getter never returns null.
		if (this.appearance == null)
		{
			this.appearance = NullVisitor.bqgk;
		}
		return this.appearance;
	}

	public void Appearance(IAcceptor value)
	{
		this.appearance = value;
	}

	public bool IsHighlighted()
	{
		return this.isHighlighted;
	}

	public void IsHighlighted(bool bool2)
	{
		this.isHighlighted = bool2;
	}

	/// <summary>
	/// Subclasses may override this; the base class always reports false.
	/// </summary>
	internal virtual bool IsDeferred()
	{
		return false;
	}

	private readonly IChainable owner;

	private string caption;

	private bool isHighlighted;

	private bool isEnabled;

	private bool isVisible = true;

	private string name;

	private string label;

	private int quality = 95;

	private bool isLocked;

	private string tooltip;

	private DrawingOptions layout;

	private IAcceptor appearance = NullVisitor.bqgk;
}
