/*
 * Writes a run of sections to a stream through a qjv writer, each starting with a count that
 * matches its size and a fixed 32-bit value. WriteFile creates that writer, so the other write
 * methods only work when called from it, in its order: leading fields, header, body (info, footer
 * and, for mixed bit depths, an index table), then data. The mixed-depth flag set in the
 * constructor changes the body size, one info byte and the returned value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Windows;

internal sealed class ChunkWriter
{
	private qjv writer;

	private Stream stream;

	private readonly int width;

	private readonly int height;

	private readonly int componentCount;

	private readonly int[] bitDepths;

	private readonly bool hasMixedDepths;

	private readonly int dataLength;

	public ChunkWriter(Stream stream, int width, int height, int componentCount, int[] bitDepths, int dataLength)
	{
		this.width = width;
		this.height = height;
		this.componentCount = componentCount;
		this.bitDepths = bitDepths;
		this.stream = stream;
		this.dataLength = dataLength;
		hasMixedDepths = false;
		// bitDepths must hold at least one entry and at least componentCount entries; each later
		// entry is compared with the first, so {8, 8, 12} sets the flag while {8, 8, 8} does not.
		int firstDepth = bitDepths[0];
		for (int i = componentCount - 1; i > 0; i--)
		{
			if (bitDepths[i] != firstDepth)
			{
				hasMixedDepths = true;
			}
		}
	}

	public int WriteFile()
	{
		try
		{
			writer = new qjv(stream, false);
			byte[] data = new byte[dataLength];
			writer.aktl(data, 0, dataLength);
			writer.aktl(0);
			writer.akud(12);
			writer.akud(1783636000);
			writer.akud(218793738);
			WriteHeader();
			WriteBody();
			WriteData(data);
			writer.aktp();
		}
		catch (Exception ex)
		{
			throw new InvalidOperationException(StringTable.cgza(1247532722) + ex.Message + StringTable.cgza(1247032465) + ex.StackTrace);
		}
		// The section counts match four bytes per akud, two per akub and one per akuc, so the
		// result totals the sections ahead of the data payload: 12 + 20 + 45 + 8 = 85, and mixed
		// depths add the 8 + componentCount index table, e.g. 96 for three components.
		if (!hasMixedDepths)
		{
			return 85;
		}
		return 85 + componentCount + 8;
	}

	public void WriteHeader()
	{
		writer.akud(20);
		writer.akud(1718909296);
		writer.akud(1785737760);
		writer.akud(0);
		writer.akud(1785737760);
	}

	public void WriteBody()
	{
		if (hasMixedDepths)
		{
			// The body count is its own 8-byte prefix plus the 22-byte info and 15-byte footer,
			// plus 8 + componentCount when the index table follows; it must change whenever those
			// sections change.
			writer.akud(53 + componentCount);
		}
		else
		{
			writer.akud(45);
		}
		writer.akud(1785737832);
		WriteInfo();
		WriteFooter();
		if (hasMixedDepths)
		{
			WriteIndexTable();
		}
	}

	public void WriteIndexTable()
	{
		writer.akud(8 + componentCount);
		writer.akud(1651532643);
		for (int i = 0; i < componentCount; i++)
		{
			((cih)writer).akuc(bitDepths[i] - 1);
		}
	}

	public void WriteFooter()
	{
		writer.akud(15);
		writer.akud(1668246642);
		((cih)writer).akuc(1);
		((cih)writer).akuc(0);
		((cih)writer).akuc(0);
		if (componentCount > 1)
		{
			writer.akud(16);
		}
		else
		{
			writer.akud(17);
		}
	}

	public void WriteInfo()
	{
		writer.akud(22);
		writer.akud(1768449138);
		writer.akud(height);
		writer.akud(width);
		writer.akub(componentCount);
		if (hasMixedDepths)
		{
			((cih)writer).akuc(255);
		}
		else
		{
			((cih)writer).akuc(bitDepths[0] - 1);
		}
		((cih)writer).akuc(7);
		((cih)writer).akuc(1);
		((cih)writer).akuc(0);
	}

	public void WriteData(byte[] data)
	{
		writer.akud(dataLength + 8);
		writer.akud(1785737827);
		for (int i = 0; i < dataLength; i++)
		{
			((cih)writer).akuc(data[i]);
		}
	}
}
