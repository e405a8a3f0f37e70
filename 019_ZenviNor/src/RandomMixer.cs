/// <summary>
/// Blends channels by alpha, but each Blend call either keeps source or blends fully, chosen by a
/// Random seeded with 42 so runs repeat.
/// </summary>
internal sealed class RandomMixer : ColorBlenderBase2
{
	private System.Random random;
	public RandomMixer()
		: base((ArgbColor4)1684632435u)
	{
		this.random = new System.Random(42);
	}
	public override byte BlendChannel(byte source, byte destination, byte opacity, byte sourceAlpha, byte destinationAlpha)
	{
		byte a = source;
		byte a2 = destination;
		return Mix((int)a, (int)a2, (int)sourceAlpha, (int)destinationAlpha, (int)opacity);
	}
	public override int Blend(int source, int destination, byte opacity)
	{
		if (destination != 0 && opacity != 0)
		{
			// Next(0, 256) yields 0 to 255, so opacity 128 blends on 129 of 256 draws.
			if (this.random.Next(0, 256) > (int)opacity)
			{
				return source;
			}
			return base.Blend(source, destination, byte.MaxValue);
		}
		return source;
	}
}
