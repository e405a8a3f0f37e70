/*
 * Keeps the stream, options, offsets and reader factory for one CAD load, along with the base
 * builder state set in the constructor. The offsets come from options.GetSettings, so options must
 * not be null.
 */
using System.IO;
using ZenviNor.FileFormats.Cad;

internal sealed class CadLoadContext : CadTreeBuilder
{
	private ConversionOptions options;
	private Stream stream;
	private SegmentOffsets offsets;
	private DwgObjectReaderFactory readerFactory;

	public CadLoadContext(Stream stream, ConversionOptions options, EldeTix eldeTix, DimensionData database,
		DwgObjectReaderFactory readerFactory)
	{
		this.InputStream = stream;
		this.Options = options;
		SetEldeTix(eldeTix);
		SetDatabase(database);
		// Each context starts with its own new, empty object list.
		SetContext(new AcDbObjectList());
		this.ReaderFactory = readerFactory;
		this.Offsets = options.GetSettings();
	}

	private ConversionOptions Options
	{
		get { return options; }
		set { options = value; }
	}

	private Stream InputStream
	{
		get { return stream; }
		set { stream = value; }
	}

	private SegmentOffsets Offsets
	{
		get { return offsets; }
		set { offsets = value; }
	}

	private DwgObjectReaderFactory ReaderFactory
	{
		get { return readerFactory; }
		set { readerFactory = value; }
	}
}
