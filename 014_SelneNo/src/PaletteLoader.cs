/*
 * Loads a palette description from a file. The constructor skips the file's first 60 bytes,
 * decompresses the rest and reads it as text lines. Each line's first token picks an action: five
 * keys store one value in headerValues, and three others pass the reader to ReadEntries or
 * ReadSectionHeaders, which read the following lines up to a terminator line. Color names and
 * section headers are kept in static fields, so they are shared by all instances and carry over
 * when a later file lacks those blocks. BuildColorTable then turns each section header into a
 * tinted or gray version of a base color from PaletteIndex.desd.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;



[Label]
internal sealed class PaletteLoader
{
	/// <summary>
	/// Shared by all instances and rebuilt whenever a constructor finishes reading. It is keyed by
	/// palette index, which is the section key plus one, and each entry holds three color bytes.
	/// </summary>
	internal static Dictionary<byte, byte[]> ColorTable;

	/// <summary>
	/// Set only while building the entry for index 7; otherwise it keeps its earlier value, which
	/// is null before any build.
	/// </summary>
	internal static byte[] GrayHighlight;

	private static Dictionary<short, String> colorNames = new Dictionary<short, String>();

	private static Dictionary<short, SectionHeaderReader> colorSections = new Dictionary<short, SectionHeaderReader>();

	private Dictionary<short, String> styleNames;

	/// <summary>
	/// Dictionary.Add throws if the same header key appears twice in one file.
	/// </summary>
	private Dictionary<String, String> headerValues;

	public PaletteLoader(String path)
	{
		this.styleNames = new Dictionary<short, String>();
		this.headerValues = new Dictionary<String, String>();
		using (Stream stream = File.Open(path, FileMode.Open, FileAccess.Read)) {
			// Decompression starts 60 bytes into the file.
			stream.Seek(60L, System.IO.SeekOrigin.Begin);
			using (Stream decompressed = new CompressionStream(stream, CompressionDirection.Decompress))
			{
				using (StreamReader sr = new StreamReader(decompressed))
				{
					while (!sr.EndOfStream)
					{
						String line = sr.ReadLine();
						String[] parts = line.Split(new String[] { StringTable.GetString(1522673545), StringTable.GetString(1522869773) }, StringSplitOptions.RemoveEmptyEntries);
						if (parts.Length == 0) {
							continue;
						}

						String key = parts[0];
						if (key == StringTable.GetString(1522673206)
							|| key == StringTable.GetString(1522673244)
							|| key == StringTable.GetString(1522673250)
							|| key == StringTable.GetString(1522673180)
							|| key == StringTable.GetString(1522673187)) {
							if (parts.Length != 2) {
								continue;
							}

							this.headerValues.Add(key, parts[1]);
							continue;
						}

						if (key == StringTable.GetString(1522673402)) {
							// ReadEntries reads lines from the same reader, so the outer loop
							// resumes after that block.
							colorNames = this.ReadEntries(sr, 256);
							continue;
						}

						if (key == StringTable.GetString(1522673386)) {
							this.ReadSectionHeaders(sr);
							continue;
						}

						if (key == StringTable.GetString(1522673349)) {
							this.styleNames = this.ReadEntries(sr, 27);
							continue;
						}
					}
				}
			}
		}
		ColorTable = BuildColorTable();
	}

	private void ReadSectionHeaders(StreamReader reader)
	{
		colorSections = new Dictionary<short, SectionHeaderReader>();
		int count = 0;
		while (count < 256) {
			count = count + 1;
			String line = reader.ReadLine();
			if (String.Equals(line, StringTable.GetString(1522944722)))
			{
				break;
			}

			String[] parts = line.Split(new String[] { StringTable.GetString(1522869773) }, StringSplitOptions.RemoveEmptyEntries);
			colorSections.Add(Int16.Parse(parts[0]), new SectionHeaderReader(reader));
		}
	}

	private Dictionary<short, String> ReadEntries(StreamReader reader, int maxCount)
	{
		Dictionary<short, String> entries = new Dictionary<short, String>();
		int count = 0;
		// The <= test allows maxCount + 1 reads, the terminator included. With 27, up to 28 lines
		// are read.
		while (count <= maxCount) {
			count = count + 1;
			String line = reader.ReadLine();
			if (String.Equals(line, StringTable.GetString(1522944722)))
			{
				break;
			}

			String[] parts = line.Split(new String[] { StringTable.GetString(1522673545) }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2)
			{
				entries.Add(Int16.Parse(parts[0]), parts[1]);
			}
		}

		return entries;
	}

	private static Dictionary<byte, byte[]> BuildColorTable()
	{
		Dictionary<byte, byte[]> table = new Dictionary<byte, byte[]>();
		new PaletteIndex();
		foreach (KeyValuePair<short, SectionHeaderReader> entry in colorSections) {
			// Key 6 gives index 7. Key 255 wraps to 0 in an unchecked context.
			byte index = (byte) (entry.Key + 1);
			byte[] baseColor = PaletteIndex.desd[index];
			SectionHeaderReader section = entry.Value;
			if (section.GetEndIndex() == 1) {
				// Tints the color toward white. A start index of 40 gives a factor of 0.6, so a
				// channel of 100 becomes 100 + 0.6 × 155 = 193; a start index of 100 leaves the
				// color unchanged.
				double factor = (100 - section.GetStartIndex()) * 0.01;
				byte[] tinted = new byte[] { (byte) (baseColor[0] + factor * (255 - baseColor[0])), (byte) (baseColor[1] + factor * (255 - baseColor[1])), (byte) (baseColor[2] + factor * (255 - baseColor[2])) };
				table[index] = tinted;
				if (index == 7) {
					GrayHighlight = new byte[] { (byte) (factor * 255), (byte) (factor * 255), (byte) (factor * 255) };
				}
			}

			if (section.GetEndIndex() == 3) {
				// Weighted gray: a base color of (255, 0, 0) gives 76.2, truncated to 76.
				byte gray = (byte) (0.2989 * baseColor[0] + 0.587 * baseColor[1] + 0.114 * baseColor[2]);
				table[index] = new byte[] { gray, gray, gray };
				if (index == 7) {
					GrayHighlight = new byte[] { 0, 0, 0 };
				}
			}
		}

		return table;
	}
}
