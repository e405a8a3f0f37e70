/*
 * Reads a font-metrics record in stream order: a FlaggedRecord page, a 16-bit header value, 256
 * ByteTriplet entries and a length-prefixed name, then ColorTable2 records read by RecordReader7
 * against that page.
 */
using ZenviNor.FileFormats.Dwf.Whip.Core;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using System;
using System.IO;
using System.Text;

namespace ZenviNor.FileFormats.Dwf.Whip.Reader.Objects
{
	internal struct FontMetricsTable2 : RecordBase6
	{
		private FlaggedRecord page;

		public short HeaderValue;

		public ByteTriplet[] Entries;

		public short NameLength;

		public string Name;

		public ColorTable2[] ColorTables;

		public FlaggedRecord GetPage()
		{
			return page;
		}

		private void SetPage(FlaggedRecord h)
		{
			page = h;
		}

		public FontMetricsTable2 ReadFrom(BinaryReader r)
		{
			SetPage(default(FlaggedRecord).ReadFrom(r));
			HeaderValue = r.ReadInt16();
			Entries = new ByteTriplet[256];
			for (int i = 0; i < 256; i++)
			{
				Entries[i] = default(ByteTriplet).ReadFrom(r);
			}
			NameLength = r.ReadInt16();
			// The length used is never below 64, so a stored 10 or a negative value still reads 64
			// bytes.
			NameLength = Math.Max((short)64, NameLength);
			byte[] array = r.ReadBytes(NameLength);
			if (array.Length > 0)
			{
				// The decoded name ends in a NUL character. The check covers an empty read.
				array[array.Length - 1] = 0;
			}
			Name = Encoding.UTF8.GetString(array);
			ColorTables = RecordReader7.ReadRecords(r, GetPage(), false);
			return this;
		}
	}
}
