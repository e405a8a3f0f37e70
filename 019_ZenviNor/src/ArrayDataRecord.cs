/*
 * Reads and writes a table of unsigned offsets for a stream segment. On load it either starts an
 * empty buffer or reads count + 1 values from the stream, where the count and the width come from
 * the source. 16-bit entries are stored doubled in memory, and GetBytes halves them again when
 * writing. The nested buffer is a thin wrapper over a list of uint that GetBuffer hands out after
 * forcing a load.
 */
using System.IO;
using System.Reflection;

internal class ArrayDataRecord : StreamSegment {
    private ArrayDataRecord.UIntBuffer offsets;

    /// <summary>
    /// Load runs first, so callers get the table OnLoad built and not an unset field.
    /// </summary>
    internal virtual ArrayDataRecord.UIntBuffer GetBuffer() {
        Load();
        return this.offsets;
    }

    internal override void OnSave(BinaryStreamReader3 a) => base.OnSave(a);

    internal override void OnLoad(BinaryStreamReader3 a)
    {
        base.OnLoad(a);
        if (IsDone())
        {
            // The capacity of 1 only presizes the list, so the buffer still holds no entries.
            this.offsets = new ArrayDataRecord.UIntBuffer(1);
        }
        else
        {
            // Reading begins at GetLength() rather than the reader's current position. It reads
            // one more value than the count, so a count of 3 reads 4 offsets.
            a.SetPosition(GetLength());
            int count = GetSource().anhn().emcv();
            short format = GetSource().anhj().ehys();
            ArrayDataRecord record = this;
            ArrayDataRecord.UIntBuffer buffer = new ArrayDataRecord.UIntBuffer(count + 1);
            record.offsets = buffer;
            // A nonzero format reads 32-bit values as they are. Format 0 reads 16-bit values and
            // doubles them, so a stored 16 becomes 32.
            if (format != (short) 0)
            {
                for (int index = 0; index < count + 1; ++index)
                    this.offsets.Add(a.ReadUInt32());
            }
            else
            {
                for (int index = 0; index < count + 1; ++index)
                    this.offsets.Add(a.ReadUInt16() * 2U);
            }
        }
    }

    internal override void GetBytes(out byte[] a, out uint b, out uint c)
    {
        if (!IsDone())
            base.GetBytes(out a, out b, out c);
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryStreamWriter writer = new BinaryStreamWriter((Stream) memoryStream, true))
            {
                for (int index = 0; index < this.GetBuffer().GetCount(); ++index)
                {
                    // Format 0 writes each value halved as 16 bits (32 becomes 16), format 1
                    // writes 32 bits, and any other format writes nothing for that entry.
                    switch (GetSource().anhj().ehys())
                    {
                        case 0:
                            writer.WriteInt16((short) ((uint) this.GetBuffer().GetValue(index) / 2U));
                            continue;
                        case 1:
                            writer.WriteInt32((int) this.GetBuffer().GetValue(index));
                            continue;
                        default:
                            continue;
                    }
                }
                this.PadAndFinish(writer, memoryStream, out a, out b, out c);
            }
        }
    }

    [DefaultMember("Item")]
    internal sealed class UIntBuffer
    {
        private System.Collections.Generic.List<uint> values;

        internal UIntBuffer(int a) => this.values = new System.Collections.Generic.List<uint>(a);

        public int GetCount() => this.values.Count;

        public uint GetValue(int a) => this.values[a];

        public void SetValue(int a, uint b) => this.values[a] = b;

        public void Add(uint a) => this.values.Add(a);

        public void Add(int a) => this.values.Add((uint) a);
    }
}
