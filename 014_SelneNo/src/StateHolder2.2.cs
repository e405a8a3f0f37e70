/*
 * Holds a MemoryTracker behind accessor methods; the setter rejects null with
 * ArgumentNullException, although the field stays null until it is first set.
 */
using System;
using System.Drawing.Drawing2D;

internal class StateHolder2 : IDisposableRaster
{
	private MemoryTracker state;

	[System.Runtime.CompilerServices.SpecialName]
	public MemoryTracker get_State()
	{
		return this.state;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void set_State(MemoryTracker value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522788819));
		}
		this.state = value;
	}
}
