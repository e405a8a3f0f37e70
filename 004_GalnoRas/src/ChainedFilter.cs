/*
 * Passes an image through a sequence of transformers in order, handing each result to the next one
 * and disposing each replaced input.
 */
using System.Collections.Generic;

internal sealed class ChainedFilter : INodeTransformer
{
	private readonly IEnumerable<INodeTransformer> transformers;
	public ChainedFilter(IEnumerable<INodeTransformer> transformers)
	{
		this.transformers = transformers;
	}
	public ImageWrapper3 Transform(int index, ImageWrapper3 image)
	{
		foreach (INodeTransformer transformer in transformers)
		{
			ImageWrapper3 result = transformer.Transform(index, image);
			// The image passed in is disposed too, so callers must not reuse it; an empty sequence
			// returns it undisposed.
			image.Dispose();
			image = result;
		}
		return image;
	}
}
