/*
 * Reads a fill kind and an RGB color into an ArgbColorSource from a render state header. When the
 * instance type, the header or the data is unusable it returns false rather than throwing; only a
 * null reader throws.
 */
using System;

internal sealed class ExtendedFlagsReader : ScopedDeclarationTracker
{
	internal override StyledElement CreateElement()
	{
		return new ArgbColorSource();
	}

	internal override bool ReadEntity(IRenderState2 reader, StyledElement genericInstance)
	{
		if (reader == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}

		ArgbColorSource instance = genericInstance as ArgbColorSource;
		if (instance == null)
		{
			return false;
		}

		var data = reader.GetHeader();
		if (data == null) // do not fail on broken file - no more info
			return false;

		try
		{
			byte opcode = data.ReadBytes(1)[0];
			uint payloadSize = opcode;
			// The size is a variable-length value with the lowest byte first: a set top bit in the
			// value read so far pulls in one more byte, up to four bytes. Example: 0x85, 0x02
			// gives 0x0285, with the flag bit kept; bit 0x8000 is clear, so reading stops there.
			if ((payloadSize & 0x80) == 0x80)
			{
				byte lowByte = data.ReadBytes(1)[0];
				payloadSize = (uint)((payloadSize & 0xFF) | (lowByte & 0xFF) << 8);
			}
			if ((payloadSize & 0x8000) == 0x8000)
			{
				byte msb = data.ReadBytes(1)[0];
				payloadSize = (uint)((payloadSize & 0xFFFF) | (msb & 0xFF) << 16);
			}
			if ((payloadSize & 0x800000) == 0x800000)
			{
				byte msb = data.ReadBytes(1)[0];
				payloadSize = (uint)((payloadSize & 0xFFFFFF) | (uint)(msb & 0xFF) << 24);
			}

            // The exception thrown here is caught by the outer handler, so the method returns
            // false.
            try
            {
                instance.SetFillBrush((DrawableKind)payloadSize);
            }
            catch
            {
                throw new Exception(ResourceStrings2.GetString(-923393474));
            }
			instance.SetRed(data.ReadBytes(1)[0]);
			instance.SetGreen(data.ReadBytes(1)[0]);
			instance.SetBlue(data.ReadBytes(1)[0]);
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}
