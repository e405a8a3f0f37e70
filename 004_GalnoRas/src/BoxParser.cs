/*
 * Base for parsers that walk a stream of size-prefixed boxes. It positions the stream from the
 * options, builds the reader and header, and runs the setup hook. Then it reads each header and
 * calls ParseBox, seeking to the box end after each one. CreateResult builds the value after the
 * loop, and EndParse runs even when parsing throws.
 */
using System.IO;

internal abstract class BoxParser : MetafileProcessor
{
	protected BlockHeader2 header;

	protected BinaryDataReader reader;

	[MarkerAttribute2(true)]
	protected abstract void __n7ceffaa74772496ccc86fdb3();

	[MarkerAttribute2(true)]
	protected abstract void ParseBox();

	[MarkerAttribute2(true)]
	protected abstract CloneableNode CreateResult();

	protected override CloneableNode __n9d873f0ab064ea2bfad89b29()
	{
		Stream stream = GetOptions().bixg();
		stream.Position = (long)GetOptions().bixh();
		reader = new BinaryDataReader(stream);
		header = new BlockHeader2(reader);
		__n7ceffaa74772496ccc86fdb3();
		try
		{
			while (stream.Position < stream.Length)
			{
				// The loop stops when fewer than 8 bytes remain, before another header read.
				if ((GetContext().bigg() && IsCached()) || stream.Position + 8L > stream.Length)
				{
					break;
				}
				header.ReadHeader();
				// A box size under 8, or a None or Eof kind, is treated as the end of the data.
				if (header.GetSize() < 8L || header.GetKind() == RecordOpCode.None || header.GetKind() == RecordOpCode.Eof)
				{
					break;
				}
				ParseBox();
				header.SeekToEnd();
			}
			return CreateResult();
		}
		finally
		{
			EndParse();
		}
	}

	[MarkerAttribute2(true)]
	protected virtual void EndParse()
	{
	}
}
