using System.Collections.Generic;
using System.IO;

/// <summary>
/// Base class for types that read nodes from a stream.
/// </summary>
internal abstract class ObjectReader : HelperBase
{
	internal ObjectReader()
	{
	}

	/// <summary>
	/// Reads a relation provider if the next item in the stream is one.
	/// </summary>
	internal static RelationProvider ReadNode(PeekableStream stream)
	{
		// Padding is skipped before the class byte is read; any class other than 12 yields null,
		// so callers must expect a missing provider.
		if (stream.ReadSkippingPadding() != (ByteClass)12)
			return null;

		return (RelationProvider)(object)stream.ReadNextDecoder();
	}

	/// <summary>
	/// Reads a sequence of header / relation provider pairs.
	/// </summary>
	internal static IList<ArchiveResult> ReadNamedValues(PeekableStream stream)
	{
		try
		{
			var res = new List<ArchiveResult>();

			// The loop ends at the first class byte that is not 2, so an empty sequence gives an
			// empty list rather than null.
			while (stream.ReadSkippingPadding() == (ByteClass)2)
			{
				BlockHeader header = (BlockHeader)(object)stream.ReadNextDecoder();
				// Each header may be followed by a provider or not; a missing one is stored as
				// null in the pair.
				RelationProvider provider = ReadNode(stream);

				res.Add(new ArchiveResult(header, provider));
			}

			return res;
		}
		catch (ArchiveWriteException ex)
		{
			// Archive errors are rethrown as IOException, keeping the original as the inner
			// exception.
			throw new IOException(StringTable2.Lookup(-2077968243) + ex.Message, ex);
		}
	}

	/// <summary>
	/// Reads node items together with their relation providers and named values.
	/// </summary>
	internal static void ReadNodeList(PeekableStream stream, out IList<ElementItem2> items, out IList<RelationProvider> providers,
		out IList<IList<ArchiveResult>> values)
	{
		items = new List<ElementItem2>();
		providers = new List<RelationProvider>();
		values = new List<IList<ArchiveResult>>();

		// Items, providers and values are added together once per node, so the three lists always
		// have the same length and share indexes.
		while (IsNodeStart(stream.ReadSkippingPadding()))
		{
			DefaultPlaceholder next = stream.ReadNextDecoder();

			ByteValue2 value = (object)next as ByteValue2;
			if (value != null)
				items.Add(value);
			else
			{
				// A node that is not a ByteValue2 is cast here and fails with an invalid cast if
				// it is not a LegacyElement either.
				LegacyElement legacy = (LegacyElement)(object)next;
				items.Add(new ChunkList(legacy.bewv()));
			}

			providers.Add(ReadNode(stream));
			values.Add(ReadNamedValues(stream));
		}
	}

	/// <summary>
	/// Only classes 13 and 17 start a node.
	/// </summary>
	private static bool IsNodeStart(ByteClass byteClass)
	{
		if (byteClass == (ByteClass)13 || byteClass == (ByteClass)17)
			return true;

		return false;
	}

}
