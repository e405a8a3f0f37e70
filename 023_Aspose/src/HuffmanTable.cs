/*
 * Chooses a sampler for each listed component by comparing its c() and mdx() with the set's mxo()
 * and t(). Both equal gives FullSampler, half c() gives HalfSampler, and both half gives
 * QuarterSampler; any other ratio throws.
 */
using System;

internal sealed class HuffmanTable
{
	private readonly ComponentSampler[] samplers;
	public HuffmanTable(int[] indices, ComponentSet components)
	{
		int maxHorizontal = components.mxo();
		int maxVertical = components.t();
		samplers = new ComponentSampler[indices.Length];
		for (int i = 0; i < indices.Length; i++)
		{
			ComponentInfo2 info = components.mxk()[indices[i]];
			if (info.c() == maxHorizontal && info.mdx() == maxVertical)
			{
				samplers[i] = new FullSampler();
			}
			else if (info.c() * 2 == maxHorizontal && info.mdx() == maxVertical)
			{
				samplers[i] = new HalfSampler();
			}
			else if (info.c() * 2 == maxHorizontal && info.mdx() * 2 == maxVertical)
			{
				samplers[i] = new QuarterSampler();
			}
			else
			{
				throw new AppException(ResourceCache.Lookup(596831135), new NotSupportedException(ResourceCache.Lookup(596831217)));
			}
		}
	}
	/// <summary>
	/// index is a position in the indices array given to the constructor, not a component number.
	/// </summary>
	public ComponentSampler GetComponent(int index)
	{
		return samplers[index];
	}
}
