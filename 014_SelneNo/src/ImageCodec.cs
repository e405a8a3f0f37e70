/*
 * Base for writers that save a DocumentBase to an output stream; Create picks the concrete codec
 * from the document's runtime type and then binds the document and stream to it.
 */
using System.IO;

internal abstract class ImageCodec
{
	protected DocumentBase image;

	protected Stream stream;

	protected long dataSize;

	public abstract void LoadContent();

	public static ImageCodec Create(DocumentBase document, Stream output, DocumentBase.SaveOptions options)
	{
		ImageCodec codec = null;
		if (document is OffsetTable2)
		{
			codec = new ReferenceExpander();
		}
		else if (document is FontFile5)
		{
			// Only the font-table writer receives the save options.
			codec = new FontTableWriter2();
			(codec as FontTableWriter2).SetTableSource(options);
		}
		else if (document is ImageChunk)
		{
			codec = new PngChunkRewriter();
		}
		else
		{
			// A document of none of the four handled types raises FontNotSupportedException.
			if (!(document is CffFont))
			{
				throw new FontNotSupportedException(StringDecoder.DecodeString(312559732));
			}
			codec = new ImageSerializer();
		}
		codec.image = document;
		codec.stream = output;
		return codec;
	}

	public static ContainerReader CreateStreamReader(StreamSource3 source, Stream input)
	{
		return new ContainerReader(source, input);
	}

	public virtual long GetDataSize()
	{
		return dataSize;
	}

	public DocumentBase GetImage()
	{
		return image;
	}
}
