/*
 * Builds a record of kind 175 that holds a file name, optional sheet and range names, and a list
 * of rules, each with two 2-byte numbers and an encoded name. The constructor first estimates the
 * encoded length and then fills one payload. When the data passes the 8224-byte limit, the payload
 * is trimmed where it filled up, and the rest goes into PacketWriter2 chunks in overflowChunks.
 * WriteTo emits a 4-byte header and the payload, then each chunk in order.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class EntryTableBuilder : PayloadRecord
{
    /// <summary>
    /// Continuation chunks in write order; this stays null while everything fits in payload.
    /// </summary>
    internal ArrayList overflowChunks;

    /// <summary>
    /// Constructor
    /// </summary>
    internal EntryTableBuilder(ArchiveEntry pd)
    {
        base.SetKind((short)175);
        int len = 7;							//The first 7 bytes contains length info
        byte[] b = StringCodec.afhp(pd.aeev);
        len += b.Length + 1;						//the file name need to be encoded etc.
        byte[] encodeSheetName = null;
        if (!string.IsNullOrEmpty(pd.aefc()))
        {
            encodeSheetName = StringCodec.afhp(pd.aefc());
            len += (encodeSheetName.Length + 3);   //sheet name should also be encoded etc
        }

        byte[] encodeRangeName = null;
        if (!string.IsNullOrEmpty(pd.aefa()))
        {
            encodeRangeName = StringCodec.afhp(pd.aefa());
            len += (encodeRangeName.Length + 3);   //range name should also be encoded etc
        }
        int count = pd.aeff().Count;
        // Each rule takes 6 bytes beyond its name: 4 are written after the sheet and range names,
        // and 2 are reserved after all the rule names.
        len += 6 * count;							//The reference itself is 6 bytes
        for (int i = 0; i < count; i++)
        {
            ConditionRule p = pd.aeff()[i];
            len += (p.cbnb.Length + 3);				//the external addin function name
            if (!StringCodec.afho(p.cbnb))
            {
                len += p.cbnb.Length;
            }
        }

        if (len > 8224) //8224 is the max length for binary data in one record
        {
            base.SetSize((short)8224);			//the length is greater than max record length, one record can not hold it
            this.payload = new byte[8224];		//split the record into multiple records
        }
        else
        {
            base.SetSize((short)len);				//just one record holds the info
            this.payload = new byte[base.GetSize()];    //start to initialize
        }
        Array.Copy(BitConverter.GetBytes(count), 0, this.payload, 0, 2);
        this.payload[2] = (byte)(pd.aefe() == true ? 1 : 0);
        this.payload[3] = (byte)(pd.aefd() == true ? 1 : 0);
        // Bytes 4 to 6 hold string lengths in characters, not encoded lengths, cast to one byte;
        // the range length comes before the sheet length even though the sheet name is written
        // first.
        this.payload[4] = (byte)pd.aeev.Length;
        this.payload[5] = (byte)((pd.aefa() != null) ? pd.aefa().Length : 0);
        this.payload[6] = (byte)((pd.aefc() != null) ? pd.aefc().Length : 0);

        int index = 7;
        // The flag byte is 0 when the encoded file name has as many bytes as characters, and 1
        // otherwise.
        this.payload[index] = (byte)((b.Length == pd.aeev.Length) ? 0 : 1);
        Array.Copy(b, 0, this.payload, index + 1, b.Length);
        index += b.Length + 1;
        if (encodeSheetName != null)
        {
            StringCodec.afhn(this.payload, index, encodeSheetName, pd.aefc());
            index += encodeSheetName.Length + 3;
        }
        if (encodeRangeName != null)
        {
            StringCodec.afhn(this.payload, index, encodeRangeName, pd.aefa());
            index += encodeRangeName.Length + 3;
        }
        for (int i = 0; i < count; i++)
        {
            ConditionRule ar = pd.aeff()[i];
            Array.Copy(BitConverter.GetBytes(ar.cbmz), 0, this.payload, index, 2);
            Array.Copy(BitConverter.GetBytes(ar.cbna), 0, this.payload, index + 2, 2);
            index += 4;
        }
        byte[] temp2 = this.payload;
        byte[] ops;
        for (int i = 0; i < count; i++)
        {
            ConditionRule c = pd.aeff()[i];
            ops = StringCodec.afhp(c.cbnb);
            int newSize = 2 + 1 + (ops == null ? 0 : ops.Length);
            // The name does not fit, so the current buffer is closed. Example: with an estimated
            // len of 10000 and index at 8200, payload is trimmed to 8200 bytes, the size is set to
            // match, and len drops to 1800, so the next buffer is 1800 bytes.
            if (index + newSize > temp2.Length)
            {
                len -= index;										//now record the position
                if (temp2 == this.payload)
                {
                    base.SetSize((short)index);									//now update the length
                    byte[] filled = new byte[index];
                    Array.Copy(this.payload, 0, filled, 0, index);
                    this.payload = filled;
                    if (len > 8224)
                    {
                        temp2 = new byte[8224];
                    }
                    else
                    {
                        temp2 = new byte[len];
                    }
                }
                else
                {
                    // Later buffers are handed over to a chunk only up to index, and the next name
                    // starts a fresh buffer at offset 0.
                    PacketWriter2 mg = new PacketWriter2();
                    mg.WriteBytes(temp2, 0, index);
                    if (this.overflowChunks == null)
                    {
                        this.overflowChunks = new ArrayList();
                    }
                    this.overflowChunks.Add(mg);
                }
                index = 0;
            }
            StringCodec.afhn(temp2, index, ops, c.cbnb);
            index += newSize;
        }

        // Reserves the trailing 2 bytes per rule, which stay zero from allocation; any part that
        // does not fit goes into a new buffer sized to just the remainder, which is then full.
        if (index + count * 2 > temp2.Length)
        {
            int other = count * 2 - (temp2.Length - index);
            if (temp2 == this.payload)
            {
                base.SetSize((short)8224);
            }
            else
            {
                PacketWriter2 ums = new PacketWriter2();
                ums.SetPayload(temp2);
                if (this.overflowChunks == null)
                {
                    this.overflowChunks = new ArrayList();
                }
                this.overflowChunks.Add(ums);
            }
            temp2 = new byte[other];
            index = other;
        }
        else
        {
            index += (count * 2);
        }
        // The last open buffer, if it is not payload, becomes the final chunk, written up to
        // index.
        if (this.payload != temp2)
        {
            PacketWriter2 msg = new PacketWriter2();
            msg.WriteBytes(temp2, 0, index);
            if (this.overflowChunks == null)
            {
                this.overflowChunks = new ArrayList();
            }
            this.overflowChunks.Add(msg);
        }
    }

    /// <summary>
    /// Write the content of this record into the file stream.
    /// </summary>
    /// <param name="writer">File stream.</param>
    internal void WriteTo(ByteSink2 writer)
    {
        // Kind and size are written as 2 bytes each from their short values; this header describes
        // payload only, and the chunks are written by their own Write.
        byte[] header = new byte[4];
        Array.Copy(BitConverter.GetBytes(base.GetKind()), 0, header, 0, 2);
        Array.Copy(BitConverter.GetBytes(base.GetSize()), 0, header, 2, 2);
        writer.bucc(header);
        if (this.payload != null)
        {
            if (this.payload.Length != 0)
            {
                writer.bucc(this.payload);
            }
        }
        if (this.overflowChunks != null)
        {
            for (int i = 0; i < this.overflowChunks.Count; i++)
            {
                ((PacketWriter2)(this.overflowChunks[i])).Write(writer);
            }
        }
    }
}
