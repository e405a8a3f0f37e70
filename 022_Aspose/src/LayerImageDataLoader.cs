/*
 * Writes the source font's raw bytes to the output through ContextOptions, and exports a CFF
 * font's glyph set. For a cached document node, it first makes sure the empty token key is in the
 * node. It then reads the glyph map's header and range bytes and runs a table writer and a
 * decompressor over the same reader before copying the full data.
 */
using System.IO;

internal sealed class LayerImageDataLoader : ContentHandlerFactory 
{
	
	public LayerImageDataLoader()
	{
	}
	
	public override void GetPosition()
	{
		CachedDocumentNode cachedNode = source as CachedDocumentNode;
		if (cachedNode != null)
		{
			using (ContextOptions options = new ContextOptions(input, false))
			{
				CachedDocumentNode node = (CachedDocumentNode) source;
				CffFont font = (CffFont) cachedNode.GetNode();
				// The check keeps the empty token key from being added twice.
				if (!node.GetNode().Contains((EquatableKey) NamedToken.GetEmpty()))
				{
					node.GetNode().Add((EquatableKey) NamedToken.GetEmpty());
				}
				using (MemoryStream headerData = new MemoryStream())
				{
					using (OffsetStreamReader reader = new OffsetStreamReader(source.FontFormat().GetStreams()[0].GetFontData(), 0L))
					{
						SectionHeader header = new SectionHeader();
						byte[] buffer = reader.ReadBytes((int) font.GetGlyphMap().GetHeader().GetSize().GetValue());
						headerData.Write(buffer, 0, buffer.Length);
						// The range is inclusive at both ends, so start 100 and end 199 read 100
						// bytes.
						buffer = reader.ReadBytes((int) (font.GetGlyphMap().GetRange().EndOffset() - font.GetGlyphMap().GetRange().StartOffset() + 1L));
						headerData.Write(buffer, 0, buffer.Length);
						FontTableWriter tableWriter = new FontTableWriter(reader);
						ChannelInfo3 range = new ChannelInfo3();
						tableWriter.WriteTo(range);
						Decompressor decompressor = new Decompressor();
						decompressor.Process(header, range);
					}
				}
				byte[] data;
				using (BinaryReader binaryReader = new BinaryReader(source.FontFormat().GetStreams()[0].GetFontData().GetStream()))
				{
					// The whole stream is read in one call sized by its Length.
					data = binaryReader.ReadBytes((int) binaryReader.BaseStream.Length);
				}
				options.WriteData(data);
			}
		}
		else
		{
			using (ContextOptions options = new ContextOptions(input, false))
			{
				Stream fontStream = source.FontFormat().GetStreams()[0].GetFontData().GetStream();
				byte[] data;
				using (BinaryReader binaryReader = new BinaryReader(fontStream))
				{
					data = binaryReader.ReadBytes((int) fontStream.Length);
				}
				options.WriteData(data);
			}
		}
	}
	
	internal void ExportToStream()
	{
		CffFont font = source as CffFont;
		using (ContextOptions options = new ContextOptions(input))
		{
			ImageExporter2 exporter = new ImageExporter2(font.GetGlyphSet().GetItems(), options);
			exporter.Export();
		}
	}
}
