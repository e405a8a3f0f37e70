/*
 * Reads a bitmap info header from a little-endian BinaryReader into a BitmapInfoHeader2. It reads
 * eleven fields, 40 bytes in all, in a fixed order. The color depth and compression fields are
 * checked against their enums, so an unknown value throws a PlatformException before any later
 * field is read.
 */
using System;
using System.IO;

internal sealed class HeaderReader : ReaderBase2
	{
		public HeaderReader()
		{
		}

		internal override Record4 ReadHeader(BinaryReader reader)
		{
			BitmapInfoHeader2 header = new BitmapInfoHeader2();
			((BitmapHeaderBase2)header).d(reader.ReadUInt32());
			header.d(reader.ReadInt32());
			header.v(reader.ReadInt32());
			((BitmapHeaderBase2)header).d(reader.ReadUInt16());
			ushort depth = reader.ReadUInt16();
			// Enum.IsDefined needs an exact defined value. For example, a depth of 5 fails unless
			// ColorDepth declares 5.
			bool flag = Enum.IsDefined(typeof(ColorDepth), depth);
			if (flag)
			{
				((BitmapHeaderBase2)header).d((ColorDepth)depth);
			}
			else
			{
				throw new PlatformException(ResourceStrings.GetString(-1405800235));
			}
			uint compression = reader.ReadUInt32();
			bool flag2 = Enum.IsDefined(typeof(BitmapCompression), compression);
			if (flag2)
			{
				header.d((BitmapCompression)compression);
			}
			else
			{
				throw new PlatformException(ResourceStrings.GetString(-1405800445));
			}
			// The fields after compression are stored without checks, so their order must match
			// the stored layout exactly.
			header.d(reader.ReadUInt32());
			header.c(reader.ReadInt32());
			header.t(reader.ReadInt32());
			header.v(reader.ReadUInt32());
			header.c(reader.ReadUInt32());
			return header;
		}
	}
