/*
 * Recognizes the Cmx format from the first bytes of an image. It accepts one fixed 32-bit value at
 * offset 0, or one of two other values at offset 0 followed by a matching value at offset 8. The
 * stream overload reads the header through the shared helper and defers to the byte check.
 */
using System;
using SelneNo;

internal sealed class CmxFormatDetector : ImageFormatDescriptor
{
	public override FileFormat SupportedFormat => FileFormat.Cmx;

	public override bool IsValidHeader(byte[] imageBytes)
	{
		// Twelve bytes cover the read at offset 0 and the four-byte read at offset 8, so shorter
		// input is rejected before BitConverter could throw.
		if (imageBytes.Length < 12)
		{
			return false;
		}
		uint num = BitConverter.ToUInt32(imageBytes, 0);
		if (num == 861424963)
		{
			return true;
		}
		switch (num)
		{
		default:
			return false;
		case 1179011410u:
		case 1481001298u:
			if (BitConverter.ToInt32(imageBytes, 8) == 1481786435)
			{
				return true;
			}
			// If the integer at offset 8 differs, the three bytes there are compared to a decoded
			// string, ignoring case.
			return string.Equals(System.Text.Encoding.UTF8.GetString(imageBytes, 8, 3), StringDecoder.DecodeString(312514264), StringComparison.OrdinalIgnoreCase);
		}
	}

	public override bool IsValidHeader(System.IO.Stream stream)
	{
		if (ImageFormatDescriptor.ReadHeaderBytes(stream, out var bytes))
		{
			return IsValidHeader(bytes);
		}
		return false;
	}
}
