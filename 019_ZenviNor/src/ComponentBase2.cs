/*
 * Base for components holding a slot number, a property dictionary and a list of listeners that
 * subclasses fill.
 */
using System.Collections.Generic;

internal abstract class ComponentBase2
{
	protected readonly List<CommandDescriptor> Listeners;

	private int slot;

	private Dictionary<string, object> properties;

	internal ComponentBase2()
	{
		// The slot stays at -1 until SetSlot assigns another value.
		SetSlot(-1);
		SetProperties(new Dictionary<string, object>());
		Listeners = new List<CommandDescriptor>();
	}

	internal int GetSlot()
	{
		return slot;
	}

	internal void SetSlot(int value)
	{
		slot = value;
	}

	public Dictionary<string, object> GetProperties()
	{
		return properties;
	}

	public void SetProperties(Dictionary<string, object> value)
	{
		properties = value;
	}

	/// <summary>
	/// Returns a new array, so changing it leaves the list unchanged.
	/// </summary>
	public CommandDescriptor[] GetListeners()
	{
		return Listeners.ToArray();
	}
}
