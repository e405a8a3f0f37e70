/*
 * Holds encoded bytes and parses them into elements only on first access by index, enumeration or
 * count. After parsing, the bytes are dropped and the parsed list is stored in ackn. Parsing and
 * writing both lock on the instance, so a write sees either the untouched bytes or the finished
 * list. Until the first access, WriteTo emits the original bytes under tag 49 without parsing
 * them.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class LazyResource : RecordList
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] encoded;
    internal LazyResource(byte[] data)
    {
        this.encoded = data;
    }
    private void EnsureParsed()
    {
        LazyResource owner = this;
        Monitor.Enter(owner);
        try
        {
            if (this.encoded != null)
            {
                ElementCollection collection = new ElementCollection();
                BinaryRecordReader reader = new ByteStreamReader(this.encoded);
                Asn1Object value;
                // Reads elements until bate returns null, and each one is added in order.
                while ((value = reader.bate()) != null)
                {
                    collection.xgz((SerializableBase)value);
                }
                this.ackn = collection.xhb();
                // Clearing encoded marks the parsing as done, so later calls skip the work and
                // WriteTo switches to the base writer.
                this.encoded = null;
            }
        }
        finally
        {
            Monitor.Exit(owner);
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override SerializableBase this[int index]
    {
        get
        {
            this.EnsureParsed();
            return base[index];
        }
    }
    public override IEnumerator GetEnumerator()
    {
        this.EnsureParsed();
        return base.GetEnumerator();
    }
    [SpecialName]
    public override int Count()
    {
        this.EnsureParsed();
        return base.Count();
    }
    internal override void WriteTo(TaggedWriter writer)
    {
        LazyResource owner = this;
        Monitor.Enter(owner);
        try
        {
            if (this.encoded == null)
            {
                base.WriteTo(writer);
            }
            else
            {
                writer.WriteTaggedBytes(49, this.encoded);
            }
        }
        finally
        {
            Monitor.Exit(owner);
        }
    }
}
