/*
 * Builds a fixed 30-byte record of kind 4126 and fills it from a source's settings. Two
 * ProtectionMode values and a PrintOrientation become codes 0–3 in bytes 0–2. An optional format
 * object then adds a font color, a rotation byte, orientation and direction bits, and a background
 * mode.
 */
using System;
using System.Text;
using System.Drawing;

internal sealed class LineRecord : PayloadRecord
{
	internal LineRecord()
	{
		SetKind(4126);
		SetSize(30);
		payload = new byte[30];
		// Constructor defaults: bytes 26–27 hold 77, byte 24 holds 35, and bytes 0, 2 and 3 hold
		// 1. WriteFormat changes a byte only when its source supplies a matching value.
		payload[26] = 77;
		payload[24] = 35;
		payload[0] = 1;
		payload[2] = 1;
		payload[3] = 1;
	}

	internal void WriteFormat(DocumentSource source)
	{
		// An enum value outside the listed cases leaves the existing byte unchanged.
		switch (source.akdu())
		{
		case ProtectionMode.None:
			payload[0] = 0;
			break;
		case ProtectionMode.Inside:
			payload[0] = 1;
			break;
		case ProtectionMode.Outside:
			payload[0] = 2;
			break;
		case ProtectionMode.Cross:
			payload[0] = 3;
			break;
		}
		switch (source.akdv())
		{
		case ProtectionMode.None:
			payload[1] = 0;
			break;
		case ProtectionMode.Inside:
			payload[1] = 1;
			break;
		case ProtectionMode.Outside:
			payload[1] = 2;
			break;
		case ProtectionMode.Cross:
			payload[1] = 3;
			break;
		}
		switch (source.akdw())
		{
		case PrintOrientation.None:
			payload[2] = 0;
			break;
		case PrintOrientation.Low:
			payload[2] = 1;
			break;
		case PrintOrientation.High:
			payload[2] = 2;
			break;
		case PrintOrientation.NextToAxis:
			payload[2] = 3;
			break;
		}
		ImplementationInfo format = source.akeg();
		if (format != null)
		{
			FontSpec font = format.bbjy();
			if (font != null)
			{
				bool flag = default(bool);
				int colorIndex = font.tig(false, out flag);
				// Only an index of 0 or more, other than 32767 and 32759, and only with a
				// non-empty color, is stored. Bytes 26–27 get the index in BitConverter order,
				// bytes 4–6 get the RGB values, and bit 0x01 of byte 24 is cleared.
				if (colorIndex >= 0 && colorIndex != 32767 && colorIndex != 32759 && !ColorHelper.IsEmptyColor(font.tjj()))
				{
					Array.Copy(BitConverter.GetBytes((ushort)colorIndex), 0, payload, 26, 2);
					payload[3] = 1;
					Color color = font.tjj();
					payload[4] = color.R;
					color = font.tjj();
					payload[5] = color.G;
					color = font.tjj();
					payload[6] = color.B;
					payload[24] &= 254;
				}
			}
			// Byte 28 is written only for angles -90..90 or 255. In that case bbkk gives 255, a
			// negative angle maps into 91–180 (for example -30 gives 120), and 0..90 or 255 is
			// stored as is.
			if ((format.bbkd() >= -90 && format.bbkd() <= 90) || format.bbkd() == 255)
			{
				if (format.bbkk())
				{
					payload[28] = 255;
				}
				else if (format.bbkd() < 0)
				{
					payload[28] = (byte)(90 - format.bbkd());
				}
				else
				{
					payload[28] = (byte)format.bbkd();
				}
			}
			// Bits 0x04 and 0x08 of byte 24 hold orientation. bbkk or angle 255 sets 0x04, 90 sets
			// 0x08, -90 sets both (12), and any other angle clears both. Bit 0x20 is cleared in
			// every case except angle 0 with bbke set.
			if (format.bbkk())
			{
				payload[24] |= 4;
				payload[24] &= 223;
			}
			else
			{
				int rotation = format.bbkd();
				if (rotation != -90)
				{
					if (rotation != 0)
					{
						if (rotation == 90)
						{
							payload[24] |= 8;
							payload[24] &= 223;
						}
						else if (rotation == 255)
						{
							payload[24] |= 4;
							payload[24] &= 223;
						}
						else
						{
							payload[24] &= 243;
							payload[24] &= 223;
						}
					}
					else
					{
						payload[24] &= 243;
						if (!format.bbke())
						{
							payload[24] &= 223;
						}
					}
				}
				else
				{
					payload[24] |= 12;
					payload[24] &= 223;
				}
			}
			// Sets bit 0x40 or 0x80 of byte 25 without clearing the other; any other direction
			// leaves byte 25 alone.
			switch (format.bbkn())
			{
			case TextDirection2.LeftToRight:
				payload[25] |= 64;
				break;
			case TextDirection2.RightToLeft:
				payload[25] |= 128;
				break;
			}
			// Both modes clear bit 0x02 of byte 24; Opaque puts 2 in byte 3 and Transparent puts
			// 1.
			switch (format.bbkc())
			{
			case FileFormat2.Opaque:
				payload[24] &= 253;
				payload[3] = 2;
				break;
			case FileFormat2.Transparent:
				payload[24] &= 253;
				payload[3] = 1;
				break;
			}
		}
	}
}
