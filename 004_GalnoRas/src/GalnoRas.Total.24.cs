/*
 * Bundles several unrelated internal types that share no state. ExtractedDataQueue keeps
 * serialized extracted data in files on disk and tracks them under a lock in both arrival order
 * and by document key, so callers can take the oldest item or a specific one. AngleValue and
 * ResolutionValue pack a unit code and either an integer or a float into one overlapping slot,
 * with a flag bit recording which one is live. AsyncBufferedStream copies written bytes into a
 * pool of fixed-size chunks and hands each full chunk to the thread pool, rethrowing background
 * failures on the caller's next Write, Flush or Close. The rest are a generic value-equality pair,
 * a table-aware shape wrapper, a binder base, merge options, a length-prefixed record parser and a
 * holder for the DateTime type.
 */
using System;

/// <summary>
/// Every item lives in a file written by FileHelper2; memory holds only a CacheEntry with its path
/// and key. The linked list gives FIFO order and the dictionary gives constant-time lookup of the
/// same node, so each mutating method must update both structures under syncRoot to keep them in
/// step.
/// </summary>
internal sealed class ExtractedDataQueue
{
    private readonly string directory;
    private readonly TempFileAllocator allocator;
    private readonly ErrorLogger logger;
    /// <summary>
    /// Arrival order: the head is the oldest entry still held and is what PeekFirstKey and
    /// TakeFirst use.
    /// </summary>
    private readonly System.Collections.Generic.LinkedList<CacheEntry> entries;
    /// <summary>
    /// Maps a document key to its node in entries, so TakeByKey and RemoveByKey can unlink from the
    /// middle of the list without scanning it.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, 
    System.Collections.Generic.LinkedListNode<CacheEntry>> entriesByKey;
    private readonly object syncRoot;

    public ExtractedDataQueue(string directory, TempFileAllocator allocator, ErrorLogger logger)
    {
        this.directory = directory;
        this.allocator = allocator;
        this.logger = logger;
        entries = new System.Collections.Generic.LinkedList<CacheEntry>();
        entriesByKey = new System.Collections.Generic.
        Dictionary<string, System.Collections.Generic.LinkedListNode<CacheEntry>>();
        syncRoot = new object();
    }

    /// <summary>
    /// Returns a snapshot taken under the lock, so later adds or removals do not change the
    /// returned array. The elements follow dictionary enumeration order, which is not guaranteed to
    /// match queue order.
    /// </summary>
    public CacheEntry[] GetEntries()
    {
        object lockObject = syncRoot;
        bool lockTaken = false;
        try
        {
            if (!lockTaken)
            {
                // Monitor.Enter sets lockTaken only once the lock is held, so the finally block
                // releases the monitor only if it was acquired.
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            }
            CacheEntry[] result = new CacheEntry[entriesByKey.Count];
            int index = 0;
            foreach (System.Collections.Generic.LinkedListNode<CacheEntry> node in entriesByKey.Values)
            {
                result[index] = node.Value;
                index++;
            }
            return result;
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }

    /// <summary>
    /// Reads the list count without taking syncRoot, so the value may already be stale when the
    /// caller uses it.
    /// </summary>
    public int GetCount()
    {
        ExtractedDataQueue queue = this;
        return queue.entries.Count;
    }

    /// <summary>
    /// The slow file write happens before the lock is taken, so other threads are not blocked by
    /// disk I/O. Only the in-memory bookkeeping is done inside the lock.
    /// </summary>
    public void Add(GalnoRas.Search.Common.ExtractedData data)
    {
        string filePath = FileHelper2.WriteWithRetry(data.Serialize(), directory, allocator, logger);
        string key = data.GetContent().DocumentKey;
        lock (syncRoot)
        {
            CacheEntry entry = new CacheEntry(filePath, key);
            System.Collections.Generic.LinkedListNode<CacheEntry> node = entries.AddLast(entry);
            // If the key is already present, Dictionary.Add throws ArgumentException.
            entriesByKey.Add(key, node);
        }
    }

    /// <summary>
    /// Returns null when the queue is empty. The entry stays queued and its file is left untouched.
    /// </summary>
    public string PeekFirstKey()
    {
        object lockObject = syncRoot;
        bool lockTaken = false;
        try
        {
            if (!lockTaken)
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            }
            if (entries.Count == 0)
            {
                return null;
            }
            return entries.First.Value.GetKey();
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }

    /// <summary>
    /// Unlinks the oldest entry under the lock and then reads and deserializes its file after
    /// releasing it. Two concurrent callers therefore never get the same entry. Returns null when
    /// the queue is empty.
    /// </summary>
    public GalnoRas.Search.Common.ExtractedData TakeFirst()
    {
        object lockObject = syncRoot;
        bool lockTaken = false;
        string filePath;
        try
        {
            if (!lockTaken)
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            }
            if (entries.Count == 0)
            {
                return null;
            }
            CacheEntry entry = entries.First.Value;
            filePath = entry.GetFilePath();
            entries.RemoveFirst();
            // Removing the key here keeps the dictionary consistent with the list. Without it, a
            // later TakeByKey could return a node that has already been dequeued.
            entriesByKey.Remove(entry.GetKey());
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        // filePath is definitely assigned here, because the empty case returned inside the try
        // before reaching this line.
        return GalnoRas.Search.Common.ExtractedData.Deserialize(
            FileHelper2.ReadWithRetry(filePath, logger, true));
    }

    /// <summary>
    /// Same flow as TakeFirst, but it looks the node up by key instead of taking the head. An
    /// unknown key returns null and changes nothing.
    /// </summary>
    public GalnoRas.Search.Common.ExtractedData TakeByKey(string key)
    {
        object lockObject = syncRoot;
        bool lockTaken = false;
        string filePath;
        try
        {
            if (!lockTaken)
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            }
            if (!entriesByKey.ContainsKey(key))
            {
                return null;
            }
            System.Collections.Generic.LinkedListNode<CacheEntry> node = 
                entriesByKey[key];
            filePath = node.Value.GetFilePath();
            entriesByKey.Remove(key);
            // Removing by node reference is constant time, which is why the dictionary stores
            // nodes rather than entries.
            entries.Remove(node);
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        return GalnoRas.Search.Common.ExtractedData.Deserialize(
            FileHelper2.ReadWithRetry(filePath, logger, true));
    }

    /// <summary>
    /// Drops the entry and deletes its file without deserializing it. Returns false for an unknown
    /// key and true once the entry is unlinked. The file deletion runs after the lock is released.
    /// </summary>
    public bool RemoveByKey(string key)
    {
        object lockObject = syncRoot;
        bool lockTaken = false;
        string filePath;
        try
        {
            if (!lockTaken)
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            }
            if (!entriesByKey.ContainsKey(key))
            {
                return false;
            }
            System.Collections.Generic.LinkedListNode<CacheEntry> node = 
                entriesByKey[key];
            filePath = node.Value.GetFilePath();
            entriesByKey.Remove(key);
            entries.Remove(node);
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        FileHelper2.DeleteFile(filePath, logger);
        return true;
    }

}

/// <summary>
/// Immutable pair with value semantics. Two pairs are equal when both components compare equal
/// under EqualityComparer.Default, so null components are handled and equality does not depend on
/// reference identity.
/// </summary>
internal sealed class Pair11<T0, T1>
{
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;

    [System.Diagnostics.DebuggerHidden]
    public Pair11(T0 first, T1 second)
    {
        this.first = first;
        this.second = second;
    }

    public T0 First()
    {
        Pair11<T0, T1> pair = this;
        return pair.first;
    }

    public T1 Second()
    {
        Pair11<T0, T1> pair = this;
        return pair.second;
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        Pair11<T0, T1> other;
        Pair11<T0, T1> candidate = obj as Pair11<T0, T1>;

        other = candidate;
        // The reference check is a shortcut. It also makes a pair equal to itself even when a
        // component's own Equals would say otherwise.
        if ((object)this == (object)other)
        {
            return true;
        }

        return (other != null)
               && System.Collections.Generic.EqualityComparer<T0>.Default
               .Equals(first, other.first)
               && System.Collections.Generic.EqualityComparer<T1>.Default
               .Equals(second, other.second);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        // Combines the two component hashes by adding and multiplying with fixed constants, so
        // equal pairs always hash alike. Because the two positions are weighted differently,
        // swapping the components usually changes the hash. The default comparer gives null
        // components a hash of 0.
        int hash = 1152761021;
        System.Collections.Generic.EqualityComparer<T0> firstComparer =
            System.Collections.Generic.EqualityComparer<T0>.Default;
        Pair11<T0, T1> firstPair = this;
        hash = (hash + firstComparer.GetHashCode(firstPair.first)) * -1521134295;
        System.Collections.Generic.EqualityComparer<T1> secondComparer =
            System.Collections.Generic.EqualityComparer<T1>.Default;
        Pair11<T0, T1> secondPair = this;
        return hash + secondComparer.GetHashCode(secondPair.second);
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        T0 firstValue;
        T1 secondValue;
        System.IFormatProvider provider = null;
        string format = "{{ <>h__TransparentIdentifier14 = {0}, spanContent = " +
                   "{1} }}";
        object[] args = new object[2];
        object[] firstArgs = args;
        int firstIndex = 0;

        firstValue = first;
        string firstText = null;
        if ((object)firstValue != null)
        {
            firstText = firstValue.ToString();
        }

        firstArgs[firstIndex] = firstText;
        object[] secondArgs = args;
        int secondIndex = 1;

        secondValue = second;
        string secondText = null;
        if ((object)secondValue != null)
        {
            secondText = secondValue.ToString();
        }

        secondArgs[secondIndex] = secondText;
        string text = string.Format(provider, format, args);

        return text;
    }
}

/// <summary>
/// Wraps a document node. When that node is a TableElement2 it also keeps the typed table, and it
/// starts with an empty list of row renderers.
/// </summary>
internal sealed class TextBlockContainer : ShapeWrapperBase, IComponentBinder
{
    private readonly System.Collections.Generic.List<TableRowRenderer> rowRenderers;
    private readonly TableElement2 tableElement;

    public TextBlockContainer(FillFormatContainer fillFormat, DocumentNode2 node)
          : base(fillFormat, node)
    {
        rowRenderers = new System.Collections.Generic.List<TableRowRenderer>();
        // The as cast leaves tableElement null for any node that is not a table, so code that
        // reads it must allow for null.
        TableElement2 table = node as TableElement2;
        tableElement = table;
    }
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices
.LayoutKind.Explicit, Pack = 4,
CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal partial struct AngleValue : System.IEquatable<AngleValue>,
GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType,
System.IEquatable<GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType>
{
    /// <summary>
    /// The unit code is stored in the low bits of flags. The enum's values are small enough that
    /// they never reach the 128 bit, which marks a float value.
    /// </summary>
    internal enum Unit
    {
        Unitless,
        Degree,
        Gradian,
        Radian,
        Turn
    }

    [System.Runtime.InteropServices.
    FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte flags;
    [System.Runtime.InteropServices.
    FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int intValue;
    [System.Runtime.InteropServices.
    FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly float floatValue;

    /// <summary>
    /// Writes floatValue first and intValue last. Because the two fields overlap, the last write
    /// wins and the integer survives. For example, Degree with 90 gives flags 1 and 90 in the
    /// shared slot.
    /// </summary>
    private AngleValue(AngleValue.Unit unit, int value)
    {
        byte unitCode = (byte)unit;
        byte flagsValue = (byte)(0 | unitCode);
        flags = flagsValue;
        floatValue = 0f;
        intValue = value;
    }

    /// <summary>
    /// The mirror of the integer constructor. The integer is cleared first, so the float written
    /// last is what remains. Turn with 0.5f gives flags 132 (128 | 4) with the float's bits in the
    /// shared slot.
    /// </summary>
    private AngleValue(AngleValue.Unit unit, float value)
    {
        byte unitCode = (byte)unit;
        byte flagsValue = (byte)(128 | unitCode);
        flags = flagsValue;
        intValue = 0;
        floatValue = value;
    }

    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly AngleValue Zero = new AngleValue(AngleValue.Unit.Unitless, 0);

    /// <summary>
    /// IsZero short-circuits to a bare "0" with no unit suffix. Any other value is the number in
    /// invariant culture, so the decimal separator is always a dot, followed by the suffix that
    /// GetUnitSuffix returns for the unit.
    /// </summary>
    public string SerializeDefault()
    {
        if (IsZero())
        {
            return "0";
        }
        return GetNumber().ToString(
        System.Globalization.CultureInfo.InvariantCulture) +
        GetUnitSuffix(GetUnit());
    }

    /// <summary>
    /// Every equality entry point below, including this operator, its inverse and the three Equals
    /// overloads, delegates to AreEqual, so they cannot disagree with one another.
    /// </summary>
    public static bool operator ==(AngleValue left, AngleValue right)
    {
        AngleValue first = left;
        AngleValue second = right;
        return AreEqual(first, second);
    }

    public static bool operator !=(AngleValue left, AngleValue right)
    {
        AngleValue first = left;
        AngleValue second = right;
        return !AreEqual(first, second);
    }

    public bool Equals(AngleValue other)
    {
        ref AngleValue self = ref this;
        AngleValue current = self;
        AngleValue value = other;
        return AreEqual(current, value);
    }

    public bool Equals(
    GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType other)
    {
        ref AngleValue self = ref this;
        AngleValue current = self;
        GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType value = other;
        return AreEqual(current, value);
    }

    public override bool Equals(object obj)
    {
        ref AngleValue self = ref this;
        AngleValue current = self;
        object value = obj;
        return AreEqual(current, value);
    }

    /// <summary>
    /// Reads intValue even for float values. Because the fields overlap, this hashes the float's
    /// raw bit pattern XORed with the hash of flags.
    /// </summary>
    public override int GetHashCode()
    {
        byte flagsValue = flags;
        int hash = flagsValue.GetHashCode();
        int value = intValue;
        return hash ^ value.GetHashCode();
    }
}

[System.Runtime.InteropServices.
StructLayout(
System.Runtime.InteropServices.LayoutKind.Explicit, 
Pack = 4,    
CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal partial struct ResolutionValue : 
System.IEquatable<ResolutionValue>, IEquatableText, System.IEquatable<IEquatableText>
{
    /// <summary>
    /// A byte-backed enum. The largest code is 3, so it never collides with the 128 float marker in
    /// flags.
    /// </summary>
    internal enum Unit : byte
    {
        None,
        Dpi,
        Dpcm,
        Dppx
    }

    [System.Runtime.InteropServices.
    FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte flags;
    [System.Runtime.InteropServices.
    FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly uint integerValue;
    [System.Runtime.InteropServices.
    FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly float floatValue;

    /// <summary>
    /// floatValue is cleared before integerValue is assigned, so the unsigned integer is the value
    /// that remains in the shared slot.
    /// </summary>
    private ResolutionValue(ResolutionValue.Unit unit, uint value)
    {
        byte unitCode = (byte)unit;
        flags = (byte)(0 | unitCode);
        floatValue = 0f;
        integerValue = value;
    }

    /// <summary>
    /// integerValue is cleared first and floatValue is written last, so the float bits are what the
    /// shared slot holds.
    /// </summary>
    private ResolutionValue(ResolutionValue.Unit unit, float value)
    {
        byte unitCode = (byte)unit;
        flags = (byte)(128 | unitCode);
        integerValue = 0u;
        floatValue = value;
    }

    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ResolutionValue Zero = new ResolutionValue(ResolutionValue.Unit.None, 0u);

    /// <summary>
    /// Refuses to format a value that IsValid rejects, throwing InvalidOperationException instead
    /// of producing text. Integers use uint.ToString with the current culture and floats use
    /// invariant culture. The unit suffix from GetUnitSuffix is appended in both cases.
    /// </summary>
    public override string ToString()
    {
        if (!IsValid())
        {
            throw new 
                System.InvalidOperationException("Current instance is " +
                "invalid and thus cannot be processed");
        }
        uint wholeValue;
        string text;
        if (IsInteger())
        {
            wholeValue = GetIntegerValue();
            text = wholeValue.ToString();
        }
        else
        {
            text = GetFloatValue().ToString(
            System.Globalization.CultureInfo.InvariantCulture);
        }
        text += GetUnitSuffix(this.GetUnit());
        return text;
    }

    public bool Equals(ResolutionValue other)
    {
        // Equal flags mean the same unit and the same integer-or-float kind. Equal integerValue
        // means identical bits in the shared slot, and floatValue.Equals is checked last.
        if (flags == other.flags && integerValue == other.integerValue)
        {
            return floatValue.Equals(other.floatValue);
        }
        return false;
    }

    /// <summary>
    /// Only a boxed ResolutionValue can compare equal. A null or any other IEquatableText
    /// implementation yields false.
    /// </summary>
    public bool Equals(IEquatableText other)
    {
        if (other == null)
        {
            return false;
        }
        if (other is ResolutionValue)
        {
            ref ResolutionValue self = ref this;
            return self.Equals((ResolutionValue)other);
        }
        return false;
    }

    /// <summary>
    /// Same rule as the IEquatableText overload, applied to any object.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is ResolutionValue)
        {
            ref ResolutionValue self = ref this;
            return self.Equals((ResolutionValue)obj);
        }
        return false;
    }

    /// <summary>
    /// Both operators route through Equals(ResolutionValue), so == and != agree with Equals.
    /// </summary>
    public static bool operator ==(ResolutionValue left, ResolutionValue right)
    {
        ResolutionValue value = right;
        return left.Equals(value);
    }

    public static bool operator !=(ResolutionValue left, ResolutionValue right)
    {
        ResolutionValue value = right;
        return !left.Equals(value);
    }

    /// <summary>
    /// Hashes flags scaled by 397, XORed with the hash of the float view of the shared slot. Values
    /// that compare equal have identical bits and so hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        byte flagsValue = flags;
        int hash = flagsValue.GetHashCode() * 397;
        float value = floatValue;
        return hash ^ value.GetHashCode();
    }
}

internal sealed partial class AsyncBufferedStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<WriteChunk> chunks;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool leaveOpen;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isEmitting;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IO.Stream outputStream;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int maxBufferPairs;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Threading.AutoResetEvent chunkCompressed;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isClosed;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isInitialized;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int currentChunkIndex;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int chunkOrdinal;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int lastWritten;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int latestCompressed;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int combinedCrc;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private Crc32Calculator3 runningCrc;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Queue<int> chunksToWrite;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Queue<int> chunksToFill;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private long totalBytesProcessed;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private ChunkEncoder encoder;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private volatile System.Exception pendingException;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool handlingException;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private EncoderOptions options;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private int bufferSize = DefaultBufferSize;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private object outputLock = new object();
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private object latestLock = new object();
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private object exceptionLock = new object();
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private AsyncBufferedStream.WriteState state = AsyncBufferedStream.WriteState.Default;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly int DefaultBufferSize = 65536;
    [System.Diagnostics.DebuggerBrowsable(
    System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly int BufferPairsPerCore = 4;

    /// <summary>
    /// Stores the output stream, encoder and options, and sets a limit of 16 buffer pairs. The
    /// chunk pool itself is not built until the first non-empty Write.
    /// </summary>
    public AsyncBufferedStream(System.IO.Stream stream, ChunkEncoder encoder, EncoderOptions options, bool leaveOpen)
    {
        outputStream = stream;
        this.encoder = encoder;
        SetOptions(options);
        this.leaveOpen = leaveOpen;
        SetMaxBufferPairs(16);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        bool mustWait = false;
        // Writing after Close throws InvalidOperationException.
        bool closed = isClosed;
        if (closed != false)
        {
            throw new System.InvalidOperationException();
        }
        if (pendingException != null)
        {
            handlingException = true;
            System.Exception exception = pendingException;
            pendingException = null;
            throw exception;
        }
        // A zero-length write returns before the pool is built, so it has no side effects.
        if (count == 0)
        {
            return;
        }
        if (!isInitialized)
        {
            InitializePool();
            isInitialized = true;
        }
        do
        {
            // mustWait is true only on the pass after no free chunk was found, so that call may
            // block until a compressed chunk frees a buffer.
            EmitPendingBuffers(false, mustWait);
            mustWait = false;
            int index = -1;
            if (currentChunkIndex >= 0)
            {
                index = currentChunkIndex;
            }
            else
            {
                if (chunksToFill.Count == 0)
                {
                    mustWait = true;
                    // In a do-while, continue jumps to the count test. count is still positive
                    // here, so the loop retries after waiting instead of exiting.
                    continue;
                }
                index = chunksToFill.Dequeue();
                chunkOrdinal++;
            }
            WriteChunk chunk = chunks[index];
            // Copies whichever is smaller: the bytes left to write or the free space in the chunk.
            // For example, a 65536-byte chunk holding 65000 bytes with count 1000 takes 536 bytes.
            // That fills the chunk, which is then queued, and the remaining 464 bytes go to the
            // next chunk.
            int length =
            (chunk.Buffer.Length - chunk.BytesAvailable > count) ?
            (count) : (chunk.Buffer.Length - chunk.BytesAvailable);
            chunk.Ordinal = chunkOrdinal;
            System.Buffer.BlockCopy(buffer, offset, chunk.Buffer, chunk.BytesAvailable, length);
            count -= length;
            offset += length;
            chunk.BytesAvailable += length;
            if (chunk.BytesAvailable == chunk.Buffer.Length)
            {
                // A full chunk is handed to the thread pool. If the pool refuses the work item,
                // the method throws rather than dropping the chunk's data.
                if (!System.Threading.ThreadPool.
                QueueUserWorkItem(new System.Threading.WaitCallback(CompressChunk),
                chunk))
                {
                    throw new System.Exception("Cannot enqueue workitem");
                }
                // Marks that there is no partial chunk, so the next iteration or the next Write
                // dequeues a fresh one.
                currentChunkIndex = -1;
            }
            else
            {
                currentChunkIndex = index;
            }
        }
        while (count > 0);
    }

    /// <summary>
    /// Rethrows any pending background failure first. After a failure has been reported, later
    /// flushes are skipped, so the stream does not push out data from a broken state.
    /// </summary>
    public override void Flush()
    {
        if (pendingException != null)
        {
            handlingException = true;
            System.Exception exception = pendingException;
            pendingException = null;
            throw exception;
        }
        if (handlingException)
        {
            return;
        }
        FlushBuffers(false);
    }

    /// <summary>
    /// In the normal path, FlushBuffers(true) runs before the output stream is closed, and the
    /// output is closed only when leaveOpen is false. A second Close returns without doing
    /// anything.
    /// </summary>
    public override void Close()
    {
        if (pendingException != null)
        {
            handlingException = true;
            System.Exception exception = pendingException;
            pendingException = null;
            throw exception;
        }
        if (handlingException)
        {
            // After a reported failure, the output is closed without flushing, and isClosed stops
            // a repeat close of the underlying stream.
            if (!leaveOpen && !isClosed)
            {
                outputStream.Close();
            }
            isClosed = true;
            return;
        }
        if (isClosed)
        {
            return;
        }
        FlushBuffers(true);
        if (!leaveOpen)
        {
            outputStream.Close();
        }
        isClosed = true;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }

    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanRead
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get
        {
            AsyncBufferedStream stream = this;
            return stream.outputStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Reports the underlying stream's position, not the number of bytes passed to Write. Setting
    /// it is not supported.
    /// </summary>
    public override long Position
    {
        get
        {
            AsyncBufferedStream stream = this;
            return stream.outputStream.Position;
        }
        set
        {
            throw new System.NotSupportedException();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new System.NotSupportedException();
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }
}

internal abstract partial class ScopeBinder
{
    private readonly ObjectPair declaredPair;
    private ObjectPair resolvedPair;
    private ScopeBinder parentScope;
    private ChainedTerm chainedTerm;
    private BandNode bandNode;

    protected ScopeBinder(ObjectPair pair)
    {
        declaredPair = pair;
    }

    [MarkerAttribute2(true)]
    protected abstract ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, 
    System.Collections.IDictionary values, TraversalState state);
}

internal sealed partial class MergeOptions3
{
    /// <summary>
    /// Set only through SetMode, which the constructor calls, so any handling in SetMode also
    /// applies to the initial value.
    /// </summary>
    private MergeOptions3.MergeMode mode;

    public MergeOptions3(MergeOptions3.MergeMode mode)
    {
        SetMode(mode);
    }

    internal enum MergeMode : byte
    {
        Prohibit,
        MergeDifferent,
        MergeLastWins
    }
}

internal sealed class PackedRecord : TaggedPacket
{
    private int headerLength;
    private int recordType;
    private int recordFlags;
    private byte[] payload;
    static private readonly byte[] EmptyHeader = new byte[12];

    /// <summary>
    /// Parses a header from the start of the packet. Bytes 0 and 1 form a little-endian 16-bit
    /// header length, byte 2 is the record type and byte 3 holds the flags. Everything after the
    /// header is copied into payload. For example, with data[0]=12 and data[1]=0, a 20-byte packet
    /// yields an 8-byte payload.
    /// </summary>
    public PackedRecord(byte[] data)
          : base(PacketKind.Packed, data)
    {
        // The "& 255" masks undo sign extension when a byte is widened to int, so each byte
        // contributes 0 to 255.
        headerLength = ((data[1] & 255) << 8) | (data[0] & 255);
        recordType = data[2] & 255;
        recordFlags = data[3] & 255;
        // If data is shorter than 4 bytes, the indexing above throws. If headerLength exceeds
        // data.Length, the negative array size throws OverflowException.
        payload = new byte[data.Length - headerLength];
        Array.Copy(data, headerLength, payload, 0, payload.Length);
    }
}

[MetadataAttribute("Java version works with Date and Calendar classes " +
"(and their descendants).")]
internal static class DateTimeTypes
{
    /// <summary>
    /// Caches the Type object for System.DateTime so callers can compare types against it without
    /// repeating typeof.
    /// </summary>
    internal static readonly Type DateTimeType = typeof(DateTime);
}
