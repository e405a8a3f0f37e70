using System.IO;

internal sealed class MemoryStreamBuffer : IConsumer<ItemCatalog>
{
	public MemoryStreamBuffer()
	{
	}

	public void Consume(ItemCatalog source)
	{
		// The stream could be longer than the data it holds,
		// so copy the data to a new stream with the exact length.
		if (!(source.esbh() is MemoryStream))
		{
			// Only streams that are not already in memory are copied and replaced.
			MemoryStream imageStreamNew = new MemoryStream();
			source.esbh().CopyTo(imageStreamNew);
			source.esbe(imageStreamNew);
		}
	}
}
