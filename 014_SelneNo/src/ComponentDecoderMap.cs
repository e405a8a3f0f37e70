/*
 * Builds one byte filter per image component, keyed by component id. Each filter is chosen by
 * comparing the component's sampling factors with the largest horizontal and vertical factors.
 * GetBlock returns the stored filter, so a component that fits none of the cases throws
 * KeyNotFoundException there. A repeated id makes Add throw.
 */
using System.Collections.Generic;

internal sealed class ComponentDecoderMap
{
	private readonly Dictionary<int, IByteFilter> filters;

	public ComponentDecoderMap(ComponentInfo[] components, int maxHorizontal, int maxVertical)
	{
		filters = new Dictionary<int, IByteFilter>();
		for (int i = 0; i < components.Length; i++)
		{
			ComponentInfo component = components[i];
			// A component at full resolution on both axes needs no resampling.
			if (component.HorizontalSamplingFactor == maxHorizontal && component.VerticalSamplingFactor == maxVertical)
			{
				filters.Add((int)component.Id, new PassThroughFilter());
			}
			else if (component.HorizontalSamplingFactor * 2 == maxHorizontal && component.VerticalSamplingFactor == maxVertical)
			{
				// Components narrower than two samples after downsampling get a different filter
				// class than wider ones. Example: with a largest factor of 2x2, a component with
				// factors 1x2 lands in this branch, and one with 1x1 goes to the next.
				if (component.DownsampledWidth < 2)
				{
					filters.Add((int)component.Id, new IndexedSource(component, i));
				}
				else
				{
					filters.Add((int)component.Id, new TileWorkItem(component, i, maxVertical));
				}
			}
			else if (component.HorizontalSamplingFactor * 2 == maxHorizontal && component.VerticalSamplingFactor * 2 == maxVertical)
			{
				if (component.DownsampledWidth < 2)
				{
					filters.Add((int)component.Id, new RowDecoder2(component, i));
				}
				else
				{
					filters.Add((int)component.Id, new ColorChannelInfo(component, i, maxVertical));
				}
			}
			else if (maxHorizontal % component.HorizontalSamplingFactor == 0 && maxVertical % component.VerticalSamplingFactor == 0)
			{
				// Any other whole-number ratio takes the general filter. For example, a largest
				// factor of 4x2 with a component at 1x1 passes both checks (4 % 1 == 0 and 2 % 1
				// == 0).
				filters.Add((int)component.Id, new RenderContext6(component, i, maxHorizontal, maxVertical));
			}
		}
	}

	public IByteFilter GetBlock(ComponentInfo component)
	{
		return filters[(int)component.Id];
	}
}
