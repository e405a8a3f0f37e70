/*
 * Builds the payload of a record of kind 35 from a CellReference3. The payload is an 8-byte
 * header, then either one byte or an encoded string, then optional trailing bytes.
 */
using System;

internal sealed class CellRecordWriter:PayloadRecord
{
    internal CellRecordWriter()
    {
        this.SetKind(35);
    }

    internal void WriteRecord(CellReference3 reference)
    {
        byte[] data = null;

        // When apdv() holds, the data is the single byte apdm; otherwise it is apdr() encoded by
        // StringCodec.
        if (reference.apdv())
        {
            data = new byte[1]
    {
      (byte) reference.apdm
    };
        }
        else
        {
            data = StringCodec.afhp(reference.apdr());
        }

        // The size is the 8-byte header plus the data, grown by apdu's length if present.
        // Otherwise it grows by 2 zero bytes when aofs() is 0; for example, a 3-byte string with
        // neither addition gives 11.
        this.SetSize((short)(8 + data.Length));

        if (reference.apdu() != null)
        {
            this.SetSize((short)(this.GetSize() + (short)reference.apdu().Length));
        }
        else if ((int)reference.apdn().aofs() == 0)
        {
            this.SetSize((short)(this.GetSize() + 2));
        }

        this.payload = new byte[(int)this.GetSize()];

        // Bytes 0-1 and 2-5 take the leading bytes of apdt() and apdo().
        Array.Copy(BitConverter.GetBytes(reference.apdt()), 0, this.payload, 0, 2);
        Array.Copy(BitConverter.GetBytes(reference.apdo()), 0, this.payload, 2, 4);

        if (reference.apdv())
        {
            this.payload[6] = (byte)1;
        }
        else
        {
            this.payload[6] = (byte)reference.apdr().Length;
            // Byte 6 holds the string's character count, and byte 7 is 1 when the encoded byte
            // length differs from that count.
            this.payload[7] = (byte)((data.Length != reference.apdr().Length) ? 1 : 0);
        }

        Array.Copy(data, 0, this.payload, 8, data.Length);

        if (reference.apdu() == null)
        {
            return;
        }

        Array.Copy(reference.apdu(), 0, this.payload, 8 + data.Length, reference.apdu().Length);
    }
}
