using System;

internal sealed class HeaderEncoder2 : PayloadRecord
{
	internal HeaderEncoder2()
	{
		// Fixed 28-byte body: two mode bytes, a double at 2, flags at 10 and 11, and doubles at 12
		// and 20.
		base.SetKind(4171);
		base.SetSize(28);
		this.payload = new byte[28];
	}

	internal void EncodeSlot(ChartObject eey_0)
	{
		// Default second byte; Custom and Index overwrite it. Index leaves the first byte at 0.
		this.payload[1] = 1;
		switch (eey_0.arto())
		{
		case FieldKind2.Automatic:
			this.payload[0] = 1;
			break;
		case FieldKind2.Minimum:
			this.payload[0] = 2;
			break;
		case FieldKind2.Custom:
			this.payload[0] = 4;
			this.payload[1] = (byte)eey_0.artr();
			break;
		case FieldKind2.Index:
			this.payload[1] = (byte)eey_0.artq();
			break;
		case FieldKind2.Maximum:
			this.payload[0] = 3;
			break;
		}
		// Written in machine byte order, which is little-endian on the Windows target.
		Array.Copy(BitConverter.GetBytes((double)eey_0.artw()), 0, this.payload, 2, 8);
		// When the value is absent, the double just written is overwritten with a fixed byte
		// pattern; byte 6 keeps its written value.
		if (!eey_0.artz())
		{
			for (int i = 2; i < 6; i++)
			{
				this.payload[i] = byte.MaxValue;
			}
			this.payload[7] = 1;
			this.payload[8] = byte.MaxValue;
			this.payload[9] = byte.MaxValue;
		}
		if (eey_0.arts())
		{
			this.payload[10] = 1;
		}
		if (eey_0.artt())
		{
			this.payload[11] = 1;
		}
		Array.Copy(BitConverter.GetBytes((double)eey_0.artu()), 0, this.payload, 12, 8);
		Array.Copy(BitConverter.GetBytes((double)eey_0.artv()), 0, this.payload, 20, 8);
	}
}
