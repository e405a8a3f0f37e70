/*
 * Pairs extracted data with an array of names. Save writes the data first and the names second,
 * and Load reads them back in that same order.
 */
using System.IO;
using GalnoRas.Search.Common;

internal sealed class SearchIndex2
{
	private readonly ExtractedData data;

	private readonly string[] names;

	public ExtractedData GetData()
	{
		return data;
	}

	public string[] GetNames()
	{
		return names;
	}

	internal void Save(Stream stream)
	{
		data.WriteTo(stream);
		BinarySerializer.Write(names, stream);
	}

	internal static SearchIndex2 Load(Stream stream)
	{
		return new SearchIndex2(ExtractedData.ReadFrom(stream), BinarySerializer.ReadStrings(stream));
	}

	public SearchIndex2(ExtractedData data, string[] names)
	{
		this.data = data;
		this.names = names;
	}
}
