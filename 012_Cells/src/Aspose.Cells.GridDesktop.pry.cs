/// <summary>
/// Holds three byte components and a fill flags value behind getters and setters with no checks;
/// any byte from 0 to 255 is accepted, and a new instance holds zeros and default flags.
/// </summary>
internal sealed class ColorSettings
{
	private byte componentA;

	private byte componentB;

	private byte componentC;

	private EntryFlags fill;

	internal byte GetComponentA()
	{
		return this.componentA;
	}

	internal void SetComponentA(byte value)
	{
		this.componentA = value;
	}

	internal byte GetComponentB()
	{
		return this.componentB;
	}

	internal void SetComponentB(byte value)
	{
		this.componentB = value;
	}

	internal byte GetComponentC()
	{
		return this.componentC;
	}

	internal void SetComponentC(byte value)
	{
		this.componentC = value;
	}

	internal EntryFlags GetFill()
	{
		return this.fill;
	}

	internal void SetFill(EntryFlags value)
	{
		this.fill = value;
	}
}
