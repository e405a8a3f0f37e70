/*
 * Block processor that takes a BitLayoutSource from the part's container once, then fills a new
 * cjvb-sized buffer from each input through layout.cjum.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class EncryptingTransform : IBlockProcessor
{
	private readonly BinaryPartBase partSource;

	private BitLayoutSource layout;

	public EncryptingTransform(BinaryPartBase source)
	{
		partSource = source;
		Initialize(partSource.dlmx());
	}

	private void Initialize(PartContainer2 container)
	{
		layout = container.ccfh();
	}

	[SpecialName]
	public int GetOutputBlockSize()
	{
		return layout.cjvc();
	}

	public byte[] Transform(byte[] data)
	{
		byte[] array = new byte[layout.cjvb()];
		// partSource must really be a CopiedByteBuffer, or this cast throws InvalidCastException.
		layout.cjum(array, data, ((CopiedByteBuffer)(object)partSource).GetDataCopy());
		return array;
	}
}
