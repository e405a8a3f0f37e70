/*
 * Mutable holder for drawing state: ints, image and stream objects, a source path, raw bytes and a
 * marker-to-index map. Each getter and setter only returns or stores its field, with no
 * validation. Fields stay at 0 or null until set.
 */
using System.Collections.Generic;
using ZenviNor.Sources;

internal sealed class DrawingState8
{
	/// <summary>
	/// Version and flags are plain ints with no range check.
	/// </summary>
	private int version;

	private int flags;

	private ColorType3 header;

	private JpegImageWriter directory;

	/// <summary>
	/// The two stream sources are stored separately, and setting one does not touch the other.
	/// </summary>
	private StreamSource primaryStream;

	private StreamSource secondaryStream;

	private JfifHeader palette;

	private ExifBlockBuilder layers;

	private ReportDocument tables;

	private string sourcePath;

	/// <summary>
	/// The array is stored and returned as the same reference, so a caller's changes to it are
	/// visible here.
	/// </summary>
	private byte[] rawData;

	/// <summary>
	/// Maps each marker to a list of ints. The map is null until SetReferenceMap is called, and the
	/// same instance is returned.
	/// </summary>
	private Dictionary<JpegMarker, List<int>> referenceMap;

	public int GetVersion()
	{
		return version;
	}

	public void SetVersion(int value)
	{
		version = value;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void SetFlags(int value)
	{
		flags = value;
	}

	public ColorType3 GetHeader()
	{
		return header;
	}

	public void SetHeader(ColorType3 value)
	{
		header = value;
	}

	public JpegImageWriter GetDirectory()
	{
		return directory;
	}

	public void SetDirectory(JpegImageWriter value)
	{
		directory = value;
	}

	public StreamSource GetPrimaryStream()
	{
		return primaryStream;
	}

	public void SetPrimaryStream(StreamSource value)
	{
		primaryStream = value;
	}

	public StreamSource GetSecondaryStream()
	{
		return secondaryStream;
	}

	public void SetSecondaryStream(StreamSource value)
	{
		secondaryStream = value;
	}

	public JfifHeader GetPalette()
	{
		return palette;
	}

	public void SetPalette(JfifHeader value)
	{
		palette = value;
	}

	public ExifBlockBuilder GetLayers()
	{
		return layers;
	}

	public void SetLayers(ExifBlockBuilder value)
	{
		layers = value;
	}

	public ReportDocument GetTables()
	{
		return tables;
	}

	public void SetTables(ReportDocument value)
	{
		tables = value;
	}

	public string GetSourcePath()
	{
		return sourcePath;
	}

	public void SetSourcePath(string value)
	{
		sourcePath = value;
	}

	public byte[] GetRawData()
	{
		return rawData;
	}

	public void SetRawData(byte[] value)
	{
		rawData = value;
	}

	public Dictionary<JpegMarker, List<int>> GetReferenceMap()
	{
		return referenceMap;
	}

	public void SetReferenceMap(Dictionary<JpegMarker, List<int>> value)
	{
		referenceMap = value;
	}
}
