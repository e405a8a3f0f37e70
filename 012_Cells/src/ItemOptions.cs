/// <summary>
/// Mutable set of item settings exposed as get/set pairs. Title and description start empty, the
/// three flags start false, owner and handler start null, and priority starts at 9. The setters
/// store their values as given with no checks, so null strings and any priority value are kept.
/// </summary>
internal sealed class ItemOptions
{
	private string title = string.Empty;

	private string description = string.Empty;

	private bool isEnabled;

	private bool isVisible;

	private bool isLocked;

	private ItemOwner owner;

	private ItemHandler handler;

	private int priority = 9;

	internal string GetTitle()
	{
		return this.title;
	}

	/// <summary>
	/// Passing null replaces the empty default, after which GetTitle returns null.
	/// </summary>
	internal void SetTitle(string title)
	{
		this.title = title;
	}

	internal string GetDescription()
	{
		return this.description;
	}

	internal void SetDescription(string description)
	{
		this.description = description;
	}

	internal bool GetIsEnabled()
	{
		return this.isEnabled;
	}

	internal void SetIsEnabled(bool isEnabled)
	{
		this.isEnabled = isEnabled;
	}

	internal bool GetIsVisible()
	{
		return this.isVisible;
	}

	internal void SetIsVisible(bool isVisible)
	{
		this.isVisible = isVisible;
	}

	internal bool GetIsLocked()
	{
		return this.isLocked;
	}

	internal void SetIsLocked(bool isLocked)
	{
		this.isLocked = isLocked;
	}

	internal int GetPriority()
	{
		return this.priority;
	}

	internal void SetPriority(int priority)
	{
		this.priority = priority;
	}

	internal ItemOwner GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(ItemOwner owner)
	{
		this.owner = owner;
	}

	internal ItemHandler GetHandler()
	{
		return this.handler;
	}

	internal void SetHandler(ItemHandler handler)
	{
		this.handler = handler;
	}
}
