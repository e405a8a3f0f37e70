/*
 * Holds three small types: a TIFF partial loader whose tiles come from a codec fed by a strip
 * reader, a box of kind dinf that wraps a single record list, and a factory that returns a
 * StyleResolver. TiffTileReader3 sets up its codec once in the constructor, and ReadTile only
 * pulls regions from it.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

internal class TiffTileReader3 : TiffPartialLoaderBase
{
	protected readonly RegionLoaderBase regionLoader;

	public TiffTileReader3(TiffRasterLoader loader, TiffStreamReader reader, RawDataSettings settings, IPartialRawDataLoader partialLoader, Rectangle area)
		: base(reader, settings, partialLoader, loader, area)
	{
		int blockHeight = loader.GetBlockHeight();
		TiffStripReader stripReader = new TiffStripReader(reader, loader.Options, loader.Height, loader.DataOffsets, loader.DataByteCounts, blockHeight);
		// The strip reader is positioned at the area's first row, and the row it reports becomes
		// the painter's start row.
		int startRow = stripReader.Seek(area.Y);
		// The painter's last argument is true for every photometric value except MinIsBlack.
		IBitState painter = new BitRowPainter(area, loader.Width, startRow, loader.Options.Photometric != TiffPhotometrics.MinIsBlack);
		regionLoader = TiffCodecFactory.CreateCodec(loader, stripReader, area, painter);
	}

	public override ulong GetBytesPerUnit()
	{
		return 8uL;
	}

	protected override byte[] ReadTile(Rectangle area)
	{
		byte[] array = regionLoader.ReadRegion(area);
		// The region bytes pass through ReverseBits over their whole length before being returned.
		TiffFrameCodec.ReverseBits(array, 0, array.Length);
		return array;
	}
}
internal sealed class LayerGroup : Box2
{
	private RecordList4 records;

	private List<Box2> children;

	public LayerGroup(BitReader4 reader, ulong size)
		: base(BlockKind.dinf, size)
	{
		records = new RecordList4(reader);
		// The record list is the group's only child.
		this.SetChildren(new List<Box2> { records });
	}

	public string GetTitle()
	{
		return string.Format(StringTable.GetString(1523032526), type);
	}

	public List<Box2> GetChildren()
	{
		return children;
	}

	public void SetChildren(List<Box2> value)
	{
		children = value;
	}
}
internal sealed class TextFormatter
{
	public IContainer2 Create(IDocumentSession session, IStreamInfo info)
	{
		return new StyleResolver(session, info);
	}
}
