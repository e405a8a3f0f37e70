/*
 * Caches a subclass's Evaluate function in a 128-entry table over 0..range. The constructor fixes
 * the range and a scale of 127/range. The first Lookup builds the tables, and each Lookup indexes
 * them by truncating |v|·scale.
 */
using System;
internal abstract class ScaledLookupTable
{
	private int[ ] indices;

	private float[ ] values;

	private float scale;

	private readonly float range;

	private readonly float inverseRange;

	public abstract float Evaluate(float v);

	public ScaledLookupTable(float fGamma)
	{
		range = fGamma;
		inverseRange = 1f / fGamma;
		scale = GetInverseRange() * 127f;
	}

	public float GetRange()
	{
		ScaledLookupTable obj = this;
		return obj.range;
	}

	public float GetInverseRange()
	{
		ScaledLookupTable obj = this;
		return obj.inverseRange;
	}

	public float Lookup(float v)
	{
		if (indices == null)
		{
			BuildTables();
		}
		// With range 2 the scale is 63.5, so v -1 maps to entry 63, and v equal to ±range lands on
		// the last entry, 127.
		int num = (int)Math.Abs(v * scale);
		return values[num];
	}

	private void BuildTables()
	{
		ScaledLookupTable obj = this;
		int[ ] array = new int[128];
		obj.indices = array;
		ScaledLookupTable obj2 = this;
		float[ ] array2 = new float[128];
		obj2.values = array2;
		for (int i = 0; i < 128; i++)
		{
			// Each entry samples the midpoint of its 128th of the range, so entry 0 evaluates
			// range/256.
			float num = ((float)i + 0.5f) * GetRange() / 128f;
			float num2 = Evaluate(num);
			values[i] = num2;
			indices[i] = MathUtil2.bzmx(num2);
		}
	}
}
