/*
 * Reads fixed-layout binary records and headers from a BinaryReader, passes a held value on to a
 * sink, and provides a lock-guarded dictionary, a formatted exception and a holder for six
 * doubles. ResourceHost opens an embedded manifest resource through ProtectedStreamFactory, once
 * per thread, and runs it through a MethodInterpreter. It builds one shared ItemCatalog on the
 * first GetInvoker call, and every later interpreter reuses that catalog. The readers only decode
 * bytes in the order they appear in the stream; they never seek.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class BinaryRecordReader : ReaderBase2
{
    ///<summary>Initializes a new instance of the <see cref="BinaryRecordReader"></see> class.</summary>
    public BinaryRecordReader()
        : base()
    {
    }

    internal override Record4 ReadRecord(System.IO.BinaryReader reader)
    {
        // The start is set 8 bytes before the current position, so the caller must already have
        // consumed those 8 bytes of the record before calling.
        long startPosition = reader.BaseStream.Position - 8L;

        RecordData2 record = new RecordData2();

        // The fixed part is four 32-bit unsigned fields, a nested chunk record, then three signed
        // 32-bit fields. BinaryReader reads them all little-endian, so this part takes 28 bytes
        // plus whatever the nested reader consumes.
        record.d(reader.ReadUInt32());
        record.v(reader.ReadUInt32());
        // The unsigned value is cast through Int32, so in the default unchecked context a value
        // above Int32.MaxValue becomes a negative enum value rather than failing.
        record.d((ChunkKind)(Int32)reader.ReadUInt32());
        record.d((ChunkFlags)(Int32)reader.ReadUInt32());
        // A fresh ChunkInfoReader reads the nested record at the current position. The cast
        // through object throws InvalidCastException if its result is not a ChunkRecord at run
        // time.
        record.d((ChunkRecord)(object)new ChunkInfoReader().ReadRecord(reader));
        record.d(reader.ReadInt32());
        record.v(reader.ReadInt32());
        record.c(reader.ReadInt32());

        Int32 remaining = (Int32)(reader.BaseStream.Position - startPosition);
        if (remaining > 0)
        {
            byte[] bytes = reader.ReadBytes(remaining);
            // Encoding.ASCII turns each byte into one character and replaces any byte above 0x7F
            // with '?'.
            record.d(System.Text.Encoding.ASCII.GetString(bytes));
        }

        return record;

    }
}

internal sealed class ValueWriter2 : WriterBase
{
    ///<summary>Initializes a new instance of the <see cref="ValueWriter2"></see> class.</summary>
    public ValueWriter2()
        : base()
    {
    }

    protected override void Write(ReadContext context, ValueSink sink)
    {
        // The cast through object throws InvalidCastException unless the context is actually a
        // ValueHolder3.
        ValueHolder3 holder = (ValueHolder3)(object)context;
        sink.c(holder.d());
    }

}

internal static class ResourceHost
{
    /// <summary>
    /// Shared by all threads, and null until the first GetInvoker call creates it.
    /// </summary>
    private static ItemCatalog catalog = null;
    /// <summary>
    /// ThreadStatic gives each thread its own lazily created stream, so reading on one thread does
    /// not move another thread's position.
    /// </summary>
    [ThreadStatic]
    private static System.IO.Stream resourceStream = null;
    public static string GetResourceKey() { return ResourceStrings.GetString(-1405736159); }
    public static System.IO.Stream GetResourceStream()
    {
        if (resourceStream == null)
            resourceStream = ProtectedStreamFactory.CreateDecryptingStream(((typeof(ResourceHost))).Assembly.GetManifestResourceStream("e2dcb0d618104f2d8428b399f7653818"), new byte[] { }, GetResourceKey());
        return resourceStream;
    }
    /// <summary>
    /// Runs the resource stream through a second interpreter obtained from GetInvoker, passing the
    /// given interpreter as the only argument.
    /// </summary>
    internal static void Initialize(MethodInterpreter interpreter) { Object[] arguments = new Object[] { interpreter }; GetInvoker().RunStreamMethod(GetResourceStream(), "", arguments); return; }
    /// <summary>
    /// Synchronized on a static method locks on the type. Other threads wait until the first
    /// initialization finishes, while the nested GetInvoker call made by Initialize on the same
    /// thread re-enters the lock.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static MethodInterpreter GetInvoker()
    {
        if (object.Equals(null, catalog))
        {
            // The catalog is assigned before Initialize runs, so the nested GetInvoker call sees
            // it as non-null and returns a plain interpreter instead of recursing without end.
            catalog = new ItemCatalog();
            MethodInterpreter interpreter = new MethodInterpreter(catalog);
            Initialize(interpreter);
            return interpreter;
        }
        // After setup, each call returns a new interpreter over the same shared catalog.
        return new MethodInterpreter(catalog);
    }


}
internal sealed class SyncDictionary<T0, T1> : System.Collections.Generic.IDictionary<T0, T1>
{
    /// <summary>
    /// Every access to this dictionary happens inside syncLock. Readers enter shared mode and
    /// mutators enter exclusive mode.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<T0, T1> dictionary = new System.Collections.Generic.Dictionary<T0, T1>();

    private readonly SpinReadWriteLock syncLock = new SpinReadWriteLock();

    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T0, T1>> GetEnumerator()
    {
        syncLock.EnterRead();

        try
        {
            // The entries are copied while the read lock is held, and enumeration then runs
            // outside the lock. Later writes neither appear in it nor invalidate it.
            return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<T0, T1>>(dictionary).GetEnumerator();
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(System.Collections.Generic.KeyValuePair<T0, T1> item)
    {
        syncLock.EnterWrite();

        try
        {
            this.dictionary.Add(item.Key, item.Value);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void Clear()
    {
        syncLock.EnterWrite();

        try
        {
            dictionary.Clear();
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool Contains(System.Collections.Generic.KeyValuePair<T0, T1> item)
    {
        syncLock.EnterWrite();

        try
        {
            // The key check and the value comparison happen under one lock, so no writer can
            // change the entry between them. object.Equals treats two nulls as equal.
            return this.dictionary.ContainsKey(item.Key) && object.Equals(this.dictionary[item.Key], item.Value);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void CopyTo(System.Collections.Generic.KeyValuePair<T0, T1>[] array, int arrayIndex)
    {
        syncLock.EnterRead();

        try
        {
            // Rejects targets that are too small. For example, with a length of 5, an arrayIndex
            // of 3 and 3 entries, 5 - 3 = 2 is less than 3, so it throws before writing anything.
            if (array.Length - arrayIndex < this.dictionary.Count)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405832407));
            }

            foreach (System.Collections.Generic.KeyValuePair<T0, T1> entry in this.dictionary)
            {
                array[arrayIndex++] = entry;
            }
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public bool Remove(System.Collections.Generic.KeyValuePair<T0, T1> item)
    {
        syncLock.EnterWrite();

        try
        {
            // The entry is removed only when both the key and the value match, and the check and
            // the removal form one locked step.
            if (!this.dictionary.ContainsKey(item.Key) || !object.Equals(this.dictionary[item.Key], item.Value))
            {
                return false;
            }

            return this.dictionary.Remove(item.Key);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool ContainsKey(T0 key)
    {
        syncLock.EnterRead();

        try
        {
            return this.dictionary.ContainsKey(key);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public void Add(T0 key, T1 value)
    {
        syncLock.EnterWrite();

        try
        {
            this.dictionary.Add(key, value);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool Remove(T0 key)
    {
        syncLock.EnterWrite();

        try
        {
            return this.dictionary.Remove(key);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool TryGetValue(T0 key, out T1 value)
    {
        syncLock.EnterRead();

        try
        {
            return this.dictionary.TryGetValue(key, out value);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public bool TryAdd(T0 key, T1 value)
    {
        try
        {
            // Add takes the write lock itself. Dictionary.Add throws ArgumentException for a
            // duplicate key, and ArgumentNullException for a null key derives from it, so both
            // cases return false.
            Add(key, value);
            return true;
        }
        catch (System.ArgumentException)
        {
            return false;
        }
    }

    public int Count
    {
        get
        {
            syncLock.EnterRead();

            try
            {
                // The returned count can be stale as soon as the lock is released.
                return dictionary.Count;
            }
            finally
            {
                syncLock.ExitRead();
            }
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public System.Collections.Generic.ICollection<T0> Keys
    {
        get
        {
            syncLock.EnterRead();

            try
            {
                // Returns a copy, so changes to the dictionary afterwards are not reflected and
                // edits to the list do not reach the dictionary.
                return new System.Collections.Generic.List<T0>(dictionary.Keys);
            }
            finally
            {
                syncLock.ExitRead();
            }
        }
    }

    public System.Collections.Generic.ICollection<T1> Values
    {
        get
        {
            syncLock.EnterRead();

            try
            {
                return new System.Collections.Generic.List<T1>(dictionary.Values);
            }
            finally
            {
                syncLock.ExitRead();
            }
        }
    }

    public T1 this[T0 key]
    {
        get
        {
            syncLock.EnterRead();

            try
            {
                // A missing key throws KeyNotFoundException. The setter adds a new key or
                // overwrites an existing value.
                return this.dictionary[key];
            }
            finally
            {
                syncLock.ExitRead();
            }
        }

        set
        {
            syncLock.EnterWrite();

            try
            {
                this.dictionary[key] = value;
            }
            finally
            {
                syncLock.ExitWrite();
            }
        }
    }
}

internal sealed class HeaderReader5 : HeaderReaderBase2
{
    ///<summary>Initializes a new instance of the <see cref="HeaderReader5"></see> class.</summary>
    public HeaderReader5()
        : base()
    {
    }

    internal override Record2 Read(System.IO.BinaryReader reader)
    {
        // Reads exactly 16 bytes, little-endian: two signed 32-bit fields, then four unsigned
        // 16-bit fields.
        HeaderData header = new HeaderData();
        header.d(reader.ReadInt32());
        header.v(reader.ReadInt32());
        header.d(reader.ReadUInt16());
        header.v(reader.ReadUInt16());
        header.c(reader.ReadUInt16());
        header.t(reader.ReadUInt16());
        return header;

    }
}

internal sealed class ContextualException : CodecException
{
    public ContextualException(AccessFlag flag, string message)
        : base(ContextualException.FormatMessage(flag, message))
    {
    }

    public ContextualException(AccessFlag flag, string message, System.Exception innerException)
        : base(ContextualException.FormatMessage(flag, message), innerException)
    {
    }

    private static string FormatMessage(AccessFlag flag, string message)
    {
        // Both constructors build their message here, filling a resource format string with the
        // flag's ToString text and the caller's message.
        return string.Format(ResourceStrings.GetString(-1405643541), flag.ToString(), message);
    }
}
internal sealed class Coordinates6 : ValueSetBase
{
    /// <summary>
    /// The six values start at 0.0 and are read and written only through the paired overloads
    /// below, where no argument reads and one argument writes.
    /// </summary>
    private double first; private double second; private double third; private double fourth; private double fifth; private double sixth;
    public Coordinates6() : base() { }
    public double FirstValue() { return first; }
    public void FirstValue(double value) { first = value; }
    public double SecondValue() { return second; }
    public void SecondValue(double value) { second = value; }
    public double ThirdValue() { return third; }
    public void ThirdValue(double value) { third = value; }
    public double FourthValue() { return fourth; }
    public void FourthValue(double value) { fourth = value; }
    public double FifthValue() { return fifth; }
    public void FifthValue(double value) { fifth = value; }
    public double SixthValue() { return sixth; }
    public void SixthValue(double value) { sixth = value; }
}
