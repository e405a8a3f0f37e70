/// <summary>
/// Exposes a long sequence read from ajuk in chunks: the indexer splits an index into a chunk
/// number and an offset, and returns 0 outside the bounds unless xig is set.
/// </summary>
internal sealed class ChunkedLongSequence : ReadOnlyArrayBase<System.Collections.Generic.IList<long>>
{
	public ChunkedLongSequence(SelneNo.Rectangle bounds, ChannelType channelType, DataSource source)
		: base(bounds, channelType, source)
	{
		if (channelType == default(ChannelType))
		{
			ajuk = source.bsdj();
		}
		else
		{
			ajuk = source.bsdn();
		}
	}

	public override int ElementSize()
	{
		return 8;
	}

	public override System.Type ElementType()
	{
		return typeof(long);
	}

	public long this[int index]
	{
		get
		{
			xim = index / xii;
			xin = index % xii;
			// With xii 4, index 10 gives chunk 2 and offset 2, read at xih + 2 * xij + 2.
			if (xig || xin < xik && xim < xil)
			{
				xio = xih + xim * xij + xin;
				return ajuk[xio];
			}
			return 0L;
		}
	}

	public void CopyRange(int sourceIndex, long[] destination, int destinationIndex, int count)
	{
		for (int i = 0; i < count; i++)
		{
			destination[destinationIndex + i] = this[sourceIndex + i];
		}
	}

	public override void CopyRange(int sourceIndex, System.Array destination, int destinationIndex, int count)
	{
		CopyRange(sourceIndex, destination as long[], destinationIndex, count);
	}
}
