/*
 * Collects named byte arrays and writes them as a text document. The document holds header lines
 * taken from the text properties and metrics, one line per index pair, and then hex blocks. The
 * first hex block is a binary table directory built from the entries, followed by one block per
 * entry. BuildDirectory and WriteTo both enumerate the same sorted list, so the offsets in the
 * directory match the order in which the blocks are written. Data writes into a memory stream and
 * returns its bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class HexPackageWriter : IStreamStore
{
    /// <summary>
    /// Both the directory and the hex blocks read this list in its enumeration order, which keeps
    /// offsets and blocks aligned.
    /// </summary>
    private readonly SortedStringList<byte[]> entries;

    private readonly TextRunProperties properties;

    private readonly eca metrics;

    private readonly SortableIndexPair[] indexPairs;

	/// <summary>
	/// Written into the directory header's Version field. The default is 65536.
	/// </summary>
	private int blockSize = 0x10000;

	public HexPackageWriter(TextRunProperties properties, eca metrics, SortableIndexPair[] indexPairs)
	{
		this.properties = properties;
		this.metrics = metrics;
		this.indexPairs = indexPairs;
		entries = new SortedStringList<byte[]>(true);
	}

	public void AddEntry(string name, byte[] data)
	{
		entries.Add(name, data);
	}

	public byte[] Data()
	{
		MemoryStream stream = new MemoryStream();
		try
		{
			// ToArray runs before the finally block disposes the stream.
			WriteTo(stream);
			return stream.ToArray();
		}
		finally
		{
			((IDisposable)stream).Dispose();
		}
	}

	public void WriteTo(Stream stream)
	{
		StreamWriter writer = new StreamWriter(stream);
		writer.WriteLine(StringTable.cgza(1247145626));
		writer.WriteLine(StringTable.cgza(1247145601));
		writer.WriteLine(StringTable.cgza(1247145592));
		writer.WriteLine(StringTable.cgza(1247145581));
		writer.WriteLine(StringTable.cgza(1247145539), new object[1] { properties.GetTag() });
		// These metrics are divided by the width as floats. Leading 200 over width 1000 gives 0.2,
		// and a zero width gives infinity or NaN rather than an exception.
		writer.WriteLine(StringTable.cgza(1247145526), new object[4]
		{
			FormatHelper.FormatFloatDefault((float)properties.GetLeading() / (float)properties.GetWidth()),
			FormatHelper.FormatFloatDefault((float)properties.GetBaseline() / (float)properties.GetWidth()),
			FormatHelper.FormatFloatDefault((float)properties.GetSpacing() / (float)properties.GetWidth()),
			FormatHelper.FormatFloatDefault((float)properties.GetKerning() / (float)properties.GetWidth())
		});
		writer.WriteLine(StringTable.cgza(1247145492));
		writer.WriteLine(StringTable.cgza(1247145465));
		writer.WriteLine(StringTable.cgza(1247145601));
		writer.WriteLine(StringTable.cgza(1247145449), new object[1] { properties.GetTitle() });
		writer.WriteLine(StringTable.cgza(1247145425), new object[1] { properties.GetCategory() });
		writer.WriteLine(StringTable.cgza(1247145403), new object[1] { FormatHelper.FormatFloatDefault((float)metrics.awvf / (float)properties.GetWidth()) });
		writer.WriteLine(StringTable.cgza(1247145382), new object[1] { FormatHelper.FormatFloatDefault((float)metrics.awvg / (float)properties.GetWidth()) });
		writer.WriteLine(StringTable.cgza(1247145344), new object[1] { FormatHelper.FormatFloatDefault((float)metrics.awve) });
		writer.WriteLine(StringTable.cgza(1247145321), new object[1] { (metrics.awvh > 0) ? StringTable.cgza(1247031850) : StringTable.cgza(1247031870) });
		writer.WriteLine(StringTable.cgza(1247145297));
		writer.WriteLine(StringTable.cgza(1247145288));
		writer.WriteLine(StringTable.cgza(1247145262));
		foreach (SortableIndexPair pair in indexPairs)
		{
			// A pair whose secondary value is 0 formats 0 in place of its primary value.
			string arg = dme.atdu((pair.GetSecondary() == 0) ? 0 : pair.GetPrimary());
			writer.WriteLine(StringTable.cgza(1247144393), arg, pair.GetSecondary());
		}
		writer.WriteLine(StringTable.cgza(1247145297));
		writer.WriteLine(StringTable.cgza(1247145232));
		WriteHexBlock(writer, BuildDirectory());
		foreach (KeyValuePair<string, byte[]> item in entries)
		{
			WriteHexBlock(writer, item.Value);
		}
		writer.WriteLine(StringTable.cgza(1247145217));
		writer.WriteLine(StringTable.cgza(1247145297));
		writer.WriteLine(StringTable.cgza(1247145209));
		// The writer is flushed but not disposed, so buffered text reaches the stream while the
		// caller's stream stays open.
		writer.Flush();
	}

	private static void WriteHexBlock(StreamWriter writer, byte[] data)
	{
		writer.WriteLine(StringTable.cgza(1247145165));
		writer.Write(ToHex(data));
		writer.WriteLine(StringTable.cgza(1247037665));
	}

	private byte[] BuildDirectory()
	{
		MemoryStream stream = new MemoryStream();
		byte[] result;
		try
		{
			ByteWriter byteWriter = new ByteWriter(stream);
			TableDirectoryHeader header = new TableDirectoryHeader();
			header.Version = blockSize;
			header.TableCount = (ushort)entries.Count;
			header.Write(byteWriter);
			// The first data offset lies after the header and 16 bytes per directory record. If
			// the header ends at position 12 and there are three entries, it is 12 + 48 = 60.
			uint num = (uint)(stream.Position + 16 * entries.Count);
			foreach (KeyValuePair<string, byte[]> item in entries)
			{
				byte[] value = item.Value;
				new RecordHeader7
				{
					doic = item.Key,
					doif = (uint)value.Length,
					doie = num,
					doid = RecordHeader7.ComputeChecksum(value)
				}.Write(byteWriter);
				// The offset advances by the same adyf(length, 4) count that ToHex uses to emit
				// bytes, so each offset tracks the size of the emitted block.
				num += (uint)MathUtil.adyf(value.Length, 4);
			}
			result = stream.ToArray();
		}
		finally
		{
			((IDisposable)stream).Dispose();
		}
		return result;
	}

	private static string ToHex(byte[] data)
	{
		StringBuilder stringBuilder = new StringBuilder();
		int num = MathUtil.adyf(data.Length, 4);
		for (int i = 0; i < num; i++)
		{
			// A line break is inserted after every 36 bytes, which gives 72 hex characters per
			// line.
			if (i > 0 && i % 36 == 0)
			{
				stringBuilder.AppendLine();
			}
			// Positions past the end of the data are emitted as zero bytes.
			byte b = ((i < data.Length) ? data[i] : ((byte)0));
			stringBuilder.AppendFormat(StringTable.cgza(1247144328), b);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// A change here only affects directories built by later WriteTo calls.
	/// </summary>
	public int BlockSize
	{
		get
		{
			return blockSize;
		}
		set
		{
			blockSize = value;
		}
	}
}
