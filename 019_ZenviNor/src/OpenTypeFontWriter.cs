/*
 * Turns a font model into one byte buffer in three ordered steps: check that settings and three
 * required tables exist, fill in derived header fields and defaults, then lay out and write.
 * Serialize places tables back to back after a 12-byte header and 16 bytes per table, padding each
 * to a 4-byte boundary. It computes each table's checksum after writing it, patches those into the
 * per-table slots, and finally stores a whole-buffer adjustment inside the table whose offset it
 * recorded.
 */
using System;
using System.Collections.Generic;

internal sealed class OpenTypeFontWriter
{
	/// <summary>
	/// Gets the table names.
	/// </summary>
	private static string[] _tableNames = new[]
	{
		ResourceStrings2.GetString(-923525336), ResourceStrings2.GetString(-923530709),
		ResourceStrings2.GetString(-923530445), ResourceStrings2.GetString(-923530704),
		ResourceStrings2.GetString(-923530747), ResourceStrings2.GetString(-923530742),
		ResourceStrings2.GetString(-923530440), ResourceStrings2.GetString(-923530721),
		ResourceStrings2.GetString(-923301175), ResourceStrings2.GetString(-923530268),
	};

	/// <summary>
	/// Serializes the font model to the data buffer.
	/// </summary>
	/// <param name="font">The font model.</param>
	/// <returns>The serialized data.</returns>
	public byte[] Build(FontModel font)
	{
		// Prepare reads tables that Validate has checked for, and Serialize uses the counts
		// Prepare sets, so this order is required.
		Validate(font);
		Prepare(font);
		return Serialize(font);
	}

	/// <summary>
	/// Validates font data.
	/// </summary>
	/// <param name="font">The font model.</param>
	private void Validate(FontModel font)
	{
		if (font.GetSettings().Length == 0)
		{
			throw new Exception(ResourceStrings2.GetString(-923528085));
		}

		if (font[ResourceStrings2.GetString(-923525336)] == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923528120));
		}

		if (font[ResourceStrings2.GetString(-923530704)] == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923528120));
		}

		if (font[ResourceStrings2.GetString(-923301175)] == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923528120));
		}
	}

	/// <summary>
	/// Prepares font data.
	/// </summary>
	/// <param name="font">The font model.</param>
	private void Prepare(FontModel font)
	{
		if (double.IsNaN(font.GetVersion()))
		{
			font.SetVersion(1);
		}

		font.SetTableCount((ushort)_tableNames.Length);
		// With the 10 listed tables, floor(log2 10) = 3, so the search range is 2^3 × 16 = 128 and
		// the range shift is 10 × 16 − 128 = 32.
		font.SetEntrySelector((ushort)Math.Floor(Math.Log(font.GetTableCount()) / Math.Log(2)));
		font.SetSearchRange((ushort)(Math.Pow(2, font.GetEntrySelector()) * 16));
		font.SetRangeShift((ushort)(((font.GetTableCount() * 16) - font.GetSearchRange())));

		font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526257)] = 0U;
		font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526298)] = 1594834165U;
		// One timestamp is shared so both date fields match when both are unset; values already
		// present are kept, unlike the two fields above, which are always overwritten.
		var now = DateTime.Now;
		if (font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526314)] == null)
		{
			font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526314)] = now;
		}

		if (font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526312)] == null)
		{
			font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526312)] = now;
		}

		// Each setting's indices are sorted in place, and any index that appears twice across all
		// settings throws.
		var masks = new List<int>();
		foreach (PolylineSettings clientData in font.GetSettings())
		{
			clientData.GetIndices().Sort();
			foreach (int index in clientData.GetIndices())
			{
				if (masks.IndexOf(index) >= 0)
				{
					throw new Exception(ResourceStrings2.GetString(-923528133));
				}

				masks.Add(index);
			}
		}
	}

	/// <summary>
	/// Serializes data buffer.
	/// </summary>
	/// <param name="font">The font model.</param>
	/// <returns>Serializes data buffer.</returns>
	private byte[] Serialize(FontModel font)
	{
		// Table data starts after the header and directory, so with 10 tables the first table
		// begins at 12 + 10 × 16 = 172.
		uint offset = 12U + (font.GetTableCount() * 16U);
		uint headOffset = 0U;
		foreach (var name in _tableNames)
		{
			var data = TiffTagEntry.Create(name, font[name]);
			font.GetTables()[name] = data;
		}

		foreach (var name in _tableNames)
		{
			uint currentOffset = offset;
			var data = font.GetTables()[name];
			// The tag field receives the start offset, the count receives the unpadded length and
			// the offset field receives the padded length; a 54-byte table pads to 56.
			data.SetTag(currentOffset);
			var currentDataSize = data.GetDataLength(font);
			uint size = currentDataSize;
			if (name == ResourceStrings2.GetString(-923530704))
			{
				headOffset = currentOffset;
			}

			if ((size & 3) != 0)
			{
				size += 4 - (size & 3);
			}

			data.SetCount(currentDataSize);
			data.SetOffset(size);
			offset += size;
		}

		var buffer = new byte[offset];
		var writer = new ByteBufferWriter(buffer, 0U);
		writer.WriteFixedPoint(font.GetVersion(), null);
		writer.WriteUInt16(font.GetTableCount(), null);
		writer.WriteUInt16(font.GetSearchRange(), null);
		writer.WriteUInt16(font.GetEntrySelector(), null);
		writer.WriteUInt16(font.GetRangeShift(), null);
		TiffTagEntry.Create(ResourceStrings2.GetString(-923530344), (Dictionary<string, object>)null).WriteValues(writer, font);
		foreach (var data in font.GetTables().Values)
		{
			uint position = writer.GetPosition();
			data.WriteValues(writer, font);
			if ((data.GetCount() & 3) != 0)
			{
				writer.WritePadding(4 - (data.GetCount() & 3), null);
			}

			// Each checksum covers the table plus its padding, starting where the table was
			// written.
			data.SetSize(ByteHelpers.ComputeChecksum(buffer, position, data.GetOffset()));
		}

		var index = 0;
		foreach (var data in font.GetTables().Values)
		{
			// Skips the 12-byte header and the first 4 bytes of each 16-byte slot; index 2 writes
			// at 12 + 32 + 4 = 48.
			int pos = 12 + (index * 16) + 4;
			writer.WriteUInt32(data.GetSize(), (uint)pos);
			index++;
		}

		// This runs last because the whole-buffer sum must already include the patched table
		// checksums; the stored value is the constant minus that sum, reduced modulo 2^32.
		uint checkSum = (uint)((0xB1B0AFBAUL - ByteHelpers.ComputeChecksum(buffer, 0U, 0U) + 0x100000000UL) % 0x100000000UL);
		writer.WriteUInt32(checkSum, headOffset + 8);
		return buffer;
	}
}
