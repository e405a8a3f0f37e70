using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using SelneNo.FileFormats.Tiff;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Search.Common;
using GalnoRas.Viewer.Options;
using Document = GalnoRas.Search.Common.Document;
using FileFormat = GalnoRas.Metadata.Common.FileFormat;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

/// <summary>
/// Maps a file extension to a metadata format and wraps search documents with that format. Both
/// GetFields overloads throw, so callers must go through CreateField.
/// </summary>
internal sealed class MetadataFieldExtractor : IFieldIndexer, IFieldExtractor
{
    /// <summary>
    /// Keys are lowercase and include the leading dot. Several keys can share one format: ".tif"
    /// and ".tiff" both give Tiff, and ".jpg", ".jpe" and ".jpeg" all give Jpeg. The dictionary
    /// uses the default case-sensitive string comparer, so callers must lowercase first, as
    /// CreateField does.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<String, FileFormat> formatsByExtension = new Dictionary<String, FileFormat>() {
            {
                ".mp3",
                FileFormat.Mp3
            },
            {
                ".wav",
                FileFormat.Wav
            },
            {
                ".bmp",
                FileFormat.Bmp
            },
            {
                ".gif",
                FileFormat.Gif
            },
            {
                ".jp2",
                FileFormat.Jpeg2000
            },
            {
                ".png",
                FileFormat.Png
            },
            {
                ".webp",
                FileFormat.WebP
            },
            {
                ".tiff",
                FileFormat.Tiff
            },
            {
                ".tif",
                FileFormat.Tiff
            },
            {
                ".emf",
                FileFormat.Emf
            },
            {
                ".wmf",
                FileFormat.Wmf
            },
            {
                ".jpg",
                FileFormat.Jpeg
            },
            {
                ".jpe",
                FileFormat.Jpeg
            },
            {
                ".jpeg",
                FileFormat.Jpeg
            },
            {
                ".psd",
                FileFormat.Psd
            },
            {
                ".mpp",
                FileFormat.ProjectManagement
            },
            {
                ".torrent",
                FileFormat.Torrent
            },
            {
                ".vsd",
                FileFormat.Diagram
            },
            {
                ".vss",
                FileFormat.Diagram
            },
            {
                ".dcm",
                FileFormat.Dicom
            },
            {
                ".dicom",
                FileFormat.Dicom
            },
            {
                ".dc3",
                FileFormat.Dicom
            },
            {
                ".dic",
                FileFormat.Dicom
            },
            {
                ".djvu",
                FileFormat.DjVu
            },
            {
                ".djv",
                FileFormat.DjVu
            },
            {
                ".avi",
                FileFormat.Avi
            },
            {
                ".mov",
                FileFormat.Mov
            },
            {
                ".qt",
                FileFormat.Mov
            },
            {
                ".flv",
                FileFormat.Flv
            },
            {
                ".telrara",
                FileFormat.Telrara
            }
        };

    /// <summary>
    /// Filled once by the static constructor from the dictionary keys, so it holds every alias as a
    /// separate entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string[] extensions;

    static MetadataFieldExtractor()
    {
        // Sized to the key count so CopyTo fills the array exactly with no empty slots.
        extensions = new string[formatsByExtension.Count];
        formatsByExtension.Keys.CopyTo(extensions, 0);
    }

    /// <summary>
    /// Lookup is exact and case-sensitive, for example ".jpg" gives Jpeg while ".JPG" or "jpg"
    /// without the dot gives Unknown. A null argument throws from Dictionary.ContainsKey.
    /// </summary>
    public static FileFormat FormatFromExtension(string extension)
    {
        if (formatsByExtension.ContainsKey(extension))
        {
            return formatsByExtension[extension];
        }
        else
        {
            return FileFormat.Unknown;
        }
    }

    /// <summary>
    /// Gets an array of file extensions (including dot) that are supported by this extractor.
    /// </summary>
    public String[] Extensions
    {
        get
        {
            // Returns the shared static array itself, so a caller that writes into it changes what
            // every instance reports.
            return extensions;
        }
    }

    public DocumentField[] GetFields(string filePath)
    {
        // Path-based extraction is not offered; fields come only through CreateField.
        throw new NotSupportedException();
    }

    public DocumentField[] GetFields(Stream stream)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Unknown extensions are not rejected: the wrapper is still created, with FileFormat.Unknown.
    /// </summary>
    public IDocumentHandle CreateField(ISearchIndex index, SearchIndexOptions options, Document document, string key)
    {
        // Lowercasing makes ".JPG" map to Jpeg like ".jpg"; a null Extension would throw here.
        FileFormat format = FormatFromExtension(document.Extension.ToLowerInvariant());
        return new SearchDocumentWrapper(index, options, document, format, key);
    }
}
/// <summary>
/// Hash map from char to a reference-type value kept in parallel slot arrays. buckets holds the
/// first slot of each chain, next links slots in a chain, keys holds each slot's hash (-1 once
/// removed), values holds the char key itself and objectValues the stored value. Removed slots are
/// chained through next into a free list and reused before new slots are appended.
/// </summary>
internal sealed class CharDictionary<T>
    where T : class
{
    // based on .Net System.Collection.Generic.Dictionary<TKey, TValue>
    private int[] buckets;
    /// <summary>
    /// For a live slot this is the next slot in the same bucket chain; for a removed slot it is the
    /// next free slot. In both cases -1 ends the chain.
    /// </summary>
    private int[] next;
    /// <summary>
    /// Holds the masked hash, which is never negative, so -1 can safely mark a removed slot that
    /// Cursor and ContainsValue skip.
    /// </summary>
    private int[] keys;
    private char[] values;
    private List<T> objectValues;
    /// <summary>
    /// Number of slots ever handed out, removed ones included; the live entry count is count minus
    /// freeCount.
    /// </summary>
    private int count;
    private int freeCount;
    /// <summary>
    /// Head of the free-slot chain, -1 when no removed slot is waiting for reuse.
    /// </summary>
    private int freeList;
    /// <summary>
    /// Incremented on every add, replace, remove and non-empty Clear; Cursor compares it with its
    /// snapshot to detect changes during enumeration.
    /// </summary>
    private int version;

    /// <summary>
    /// These two are not assigned in this class, so they keep '\0' and null; Remove writes them
    /// into freed slots.
    /// </summary>
    private readonly char defaultChar;
    private readonly T defaultValue;

    public CharDictionary(int capacity)
    {
        // A negative capacity is rejected. A capacity of zero leaves every array null until the
        // first insert calls initialize.
        ArgumentGuard.NotNegative(capacity, "capacity");
        if (capacity > 0)
            initialize(capacity);
    }

    /// <summary>
    /// Constructor chaining runs before the body, so the ternary keeps a null source from throwing
    /// inside Count() and lets ArgumentGuard report it instead.
    /// </summary>
    public CharDictionary(CharDictionary<T> dictionary) : this(dictionary != null ? dictionary.Count() : 0)
    {
        ArgumentGuard.NotNull(dictionary, "dictionary");
        // Re-adds only live pairs, so the copy is compacted: no free slots carry over.
        Cursor enumerator = dictionary.GetCursor();
        while (enumerator.MoveNext())
            Add(enumerator.Key(), enumerator.Value());
    }

    /// <summary>
    /// Adds the specified key and value to the dictionary.
    /// </summary>
    /// <param name="key">The key of the element to add.</param>
    /// <param name="value">The value of the element to add. Like in .Net 'Dictionary', can accept null value</param>
    /// <exception cref="InvalidOperationException">Thrown when <paramref name="key"/> already exists in the dictionary</exception>
    public void Add(char key, T value)
    {
        // Passing true makes an existing key throw instead of being overwritten.
        insert(key, value, true);
    }

    /// <summary>
    /// Removes all entries from the dictionary
    /// </summary>
    public void Clear()
    {
        // Returning early also covers a dictionary that was never initialized, whose arrays are
        // still null.
        if (count == 0)
            return;
        // Buckets go back to -1 so lookups see every chain as empty. Only the first count slots
        // are reset, because slots beyond count were never written.
        clear(buckets);
        Array.Clear(keys, 0, count);
        Array.Clear(next, 0, count);
        Array.Clear(values, 0, count);
        // objectValues is a List prefilled to the array length, so slots are overwritten by index
        // rather than removed.
        for (int i = 0; i < count; ++i)
            objectValues[i] = default(T);
        freeList = -1;
        count = 0;
        freeCount = 0;
        version++;
    }

    private static void clear(int[] a)
    {
        // -1 is the empty-bucket and end-of-chain marker that find, insert and Remove stop on.
        for (int i = 0, length = a.Length; i < length; ++i)
            a[i] = -1;
    }

    /// <summary>
    /// Determines whether the dictionary contains the specified key.
    /// </summary>
    /// <param name="key">The key to locate in the dictionary.</param>
    /// <returns><b>true</b>, if the dictionary contains an element with the specified key; otherwise, <b>false</b>.</returns>
    public bool ContainsKey(char key)
    {
        return find(key) >= 0;
    }

    /// <summary>
    /// Linear scan over all used slots. The keys[i] &gt;= 0 test skips removed slots, and
    /// areValuesEqual lets a null argument match a stored null.
    /// </summary>
    public bool ContainsValue(T value)
    {
        // we don't want to compare struct boxed values, so we constrain T to reference type
        for (int i = 0; i < count; i++)
        {
            if (keys[i] >= 0 && areValuesEqual(objectValues[i], value))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Gets an enumerator for key-value pairs stored in this dictionary.
    /// </summary>
    /// <returns>Enumerator object.</returns>
    public Cursor GetCursor()
    {
        return new Cursor(this);
    }

    #region private and internal

    /// <summary>
    /// Determines the index of a specific key in the dictionary.
    /// </summary>
    /// <param name="key">Key to locate in the dictionary.</param>
    /// <returns>Index of key key in the dictionary, if key is found; otherwise, -1.</returns>
    private int find(char key)
    {
        // Before the first insert there are no buckets, so every lookup misses.
        if (buckets != null)
        {
            int hashcode = getStableHashCode(key);
            // Walks one bucket chain. The cheap hash comparison comes first and the char is
            // compared only when hashes match.
            for (int i = buckets[hashcode % buckets.Length]; i >= 0; i = next[i])
            {
                if (keys[i] == hashcode && areKeysEqual(values[i], key))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    private void initialize(int capacity)
    {
        // The slot count comes from FloatComparer.GetPrime, and buckets and every slot array share
        // that length.
        int size = FloatComparer.GetPrime(capacity);
        buckets = new int[size];
        clear(buckets);
        keys = new int[size];
        next = new int[size];
        // .Net uses two possibly large (as equal to capacity) arrays. We're using the second one
        // for 'char' instead of 'TKey' for now, optimizing computations we never need.
        values = new char[size];
        // The list is prefilled with defaults because the List indexer throws past Count, and
        // slots are written by index.
        objectValues = new List<T>(size);
        // tweaking performance
        for (int i = 0; i < size; ++i)
            objectValues.Add(default(T));
        freeList = -1;
    }

    /// <summary>
    /// add selects the duplicate rule: Add passes true and throws, while the indexer setter passes
    /// false and replaces the value. A replacement also bumps version, so open cursors are
    /// invalidated.
    /// </summary>
    private void insert(char key, T value, bool add)
    {
        if (buckets == null)
            initialize(0);
        int keyHash = getStableHashCode(key);
        int targetBucket = buckets[keyHash % buckets.Length];
        for (int i = targetBucket; i >= 0; i = next[i])
        {
            if (keys[i] == keyHash && areKeysEqual(values[i], key))
            {
                if (add)
                {
                     throw new InvalidOperationException("A value with the specified key has already been added.");
                } else
                {
                    objectValues[i] = value;
                }
                ++version;
                return;
            }
        }
        int id;
        // Reuses a freed slot before growing, and count stays unchanged in that case. For example,
        // after removing slot 2 the next insert lands in slot 2.
        if (freeCount > 0) {
            id = freeList;
            freeList = next[id];
            --freeCount;
        } else {
            // Growth happens only when no freed slot exists and every slot below the array length
            // is used.
            if (count == keys.Length) {
                grow();
            }
            id = count;
            ++count;
        }
        // Recomputed rather than reusing targetBucket, because grow may have changed
        // buckets.Length and the earlier index would point at the wrong chain.
        int targetBucketIndex = keyHash % buckets.Length;
        keys[id] = keyHash;
        // The new slot is pushed onto the front of its bucket chain.
        next[id] = buckets[targetBucketIndex];
        values[id] = key;
        objectValues[id] = value;
        buckets[targetBucketIndex] = id;
        ++version;
    }

    /// <summary>
    /// Called only when freeCount is 0, so every slot below count is live. Each slot is relinked
    /// from its stored hash, so no hash is recomputed, and the chars are copied as they are. For
    /// example, a slot whose hash is 1000 goes to bucket 1000 % newSize.
    /// </summary>
    private void grow()
    {
        int newSize = FloatComparer.GetPrime(count * 2);
        int[] newBuckets = new int[newSize];
        clear(newBuckets);

        int[] newKeysArray = new int[newSize];
        Array.Copy(keys, 0, newKeysArray, 0, count);

        int[] newNextArray = new int[newSize];
        char[] newValuesArray = new char[newSize];
        Array.Copy(values, 0, newValuesArray, 0, count);
        values = newValuesArray;

        // Extends the List so its Count matches the new arrays, keeping index writes in insert
        // valid.
        for (int i = count; i < newSize; ++i)
            objectValues.Add(default(T));

        // Each slot becomes the head of its new chain, so within a bucket later slots now come
        // first.
        for (int i = 0; i < count; i++) {
            int newBucket = newKeysArray[i] % newSize;

            newNextArray[i] = newBuckets[newBucket];

            newBuckets[newBucket] = i;
        }
        buckets = newBuckets;
        keys = newKeysArray;
        next = newNextArray;
    }

    /// <summary>
    /// Unlinks the matching slot from its chain, tracking the previous slot in last, then pushes
    /// the slot onto the free list. It returns false when the key is absent or nothing was ever
    /// inserted.
    /// </summary>
    public bool Remove(char key)
    {
        if (buckets != null)
        {
            int hash = getStableHashCode(key);
            int bi = hash % buckets.Length;
            int last = -1;
            for (int i = buckets[bi]; i >= 0; last = i, i = next[i])
            {
                if (keys[i] == hash && areKeysEqual(values[i], key))
                {
                    // last < 0 means the match was the chain head, so the bucket itself must be
                    // pointed past it.
                    if (last < 0)
                    {
                        buckets[bi] = next[i];
                    }
                    else
                    {
                        next[last] = next[i];
                    }
                    // -1 marks the slot as unused for enumeration, ContainsValue and the hash
                    // comparison in find.
                    keys[i] = -1;
                    next[i] = freeList;
                    values[i] = defaultChar;
                    objectValues[i] = defaultValue;
                    freeList = i;
                    freeCount++;
                    version++;
                    return true;
                }
            }
        }
        return false;
    }

    private static int getStableHashCode(char key)
    {
        char localKey = key;
        // Masking with int.MaxValue clears the sign bit, so hash % buckets.Length is a valid index
        // and no hash can collide with the -1 removed marker.
        return PrimitiveHashCodes.ComputeHash(localKey) & int.MaxValue;
    }

    private static bool areKeysEqual(char lookupKey, char testKey)
    {
        char localKey = lookupKey;
        char keyToTest = testKey;
        return localKey == keyToTest;
    }

    private static bool areValuesEqual(T lookupValue, T testValue)
    {
        // Null-aware comparison: null matches only null, and anything else uses the stored value's
        // Equals.
        if (lookupValue == null)
        {
            return testValue == null;
        }
        else
        {
            return lookupValue.Equals(testValue);
        }
    }

    public static bool IsNull(T value)
    {
        T localValue = value;
        return localValue == null;
    }

    /// <summary>
    /// Returns the number of key-value pairs stored in this dictionary.
    /// </summary>
    /// <returns>The number of key-value pairs stored in this dictionary.</returns>
    public int Count()
    {
        CharDictionary<T> localThis = this;
        // Live entries only. For example, 5 inserts followed by 2 removes gives count 5 and
        // freeCount 2, so the result is 3.
        return localThis.count - localThis.freeCount;
    }

    #endregion private and internal

    #region System.Collections.Generic related define

    /// <summary>
    /// Gets the element with the specified key.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <returns>The value, if 'key' exists in this dictionary; otherwise default value.</returns>
    public T this[char key]
    {
        get
        {
            // A missing key yields null rather than an exception, so a missing key and a stored
            // null look the same; ContainsKey tells them apart.
            int index = find(key);
            return index >= 0 ? objectValues[index] : default(T);
        }
        set
        {
            // Adds a new key or replaces the value of an existing one.
            insert(key, value, false);
        }
    }

    public IEnumerable<T> Values()
    {
        // The view is created once and cached. Each enumeration still opens a fresh Cursor over
        // the live arrays, so it always reflects current contents.
        if (enumerable == null)
        {
            enumerable = new ValueCollection2(this);
        }
        return enumerable;
    }
    private ValueCollection2 enumerable;

    #region wrappers

    /// <summary>
    /// Encapsulates the logic of how this dictionary enumerates stored values.
    /// </summary>
    private sealed class ValueCollection2 : IEnumerable<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CharDictionary<T> dictionary;

        internal ValueCollection2(CharDictionary<T> d)
        {
            dictionary = d;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new ValueEnumerator(dictionary);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ValueEnumerator(dictionary);
        }

        /// <summary>
        /// Adapts Cursor to IEnumerator&lt;T&gt;. Current delegates to Cursor.Value, so it throws
        /// before the first MoveNext and after the end.
        /// </summary>
        internal sealed class ValueEnumerator : IEnumerator<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly Cursor enumerator;

            internal ValueEnumerator(CharDictionary<T> d)
            {
                enumerator = d.GetCursor();
            }

            bool IEnumerator.MoveNext()
            {
                return enumerator.MoveNext();
            }

            void IEnumerator.Reset()
            {
                enumerator.Reset();
            }

            void IDisposable.Dispose()
            {
                // nothing to do
            }

            public T CurrentValue()
            {
                return enumerator.Value();
            }

            T IEnumerator<T>.Current
            {
                [ExposedMember]
                get { return CurrentValue(); }
            }

            object IEnumerator.Current
            {
                get { return CurrentValue(); }
            }
        }
    }

    /// <summary>
    /// Encapsulates the logic of how this dictionary enumerates stored key-value pairs.
    /// </summary>
    public sealed class Cursor
    {
        private readonly CharDictionary<T> dictionary;
        /// <summary>
        /// Snapshot of version at creation. Any later change to the dictionary makes MoveNext and
        /// Reset throw.
        /// </summary>
        private readonly int timestamp;
        /// <summary>
        /// -1 means positioned before the first slot or after the last one.
        /// </summary>
        private int index;

        internal Cursor(CharDictionary<T> d)
        {
            dictionary = d;
            timestamp = d.version;
            index = -1;
        }

        /// <summary>
        /// Moves the enumerator to the next element.
        /// </summary>
        /// <returns>True when there is valid current element; otherwise - false.</returns>
        public bool MoveNext()
        {
            validateVersion();
            // Steps through slots in index order, skipping removed ones. Because freed slots are
            // reused, this order is slot order, not insertion order.
            while (index + 1 < dictionary.count)
            {
                if (dictionary.keys[++index] >= 0)
                    return true;
            }
            // move past end of collection
            index = -1;
            return false;
        }

        public void Reset()
        {
            validateVersion();
            index = -1;
        }
        
        [ExposedMember]
        private void validateVersion()
        {
            if (timestamp != dictionary.version)
                throw new InvalidOperationException("The dictionary has been changed, the enumeration can not proceed.");
        }
        
        [ExposedMember]
        private void validateCurrent()
        {
            // Only the position is checked here; a changed dictionary is detected by MoveNext and
            // Reset, not by Key or Value.
            if (index == -1)
                throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
        }

        /// <summary>
        /// Gets the current key from the underlaying dictionary. Valid only if 'MoveNext' returns true.
        /// </summary>
        [ExposedMember]
        public char Key()
        {
            validateCurrent();
            // The char key lives in the values array; keys holds only hashes.
            return dictionary.values[index];
        }

        /// <summary>
        /// Gets the current value from the underlaying dictionary. Valid only if 'MoveNext' returns true.
        /// </summary>
        [ExposedMember]
        public T Value()
        {
            validateCurrent();
            return dictionary.objectValues[index];
        }
    }

    #endregion wrappers

    #endregion System.Collections.Generic related define
}
internal sealed class TextCodec
{
    /// <summary>
    /// Shifts as unsigned so zeros fill from the left. For example, -8 shifted by 1 gives
    /// 2147483644 rather than -4.
    /// </summary>
    public static int UnsignedShiftRight(int value, int shift)
    {
        return (int)((uint)value >> shift);
    }

    /// <summary>
    /// Reads up to length chars into a scratch array of the buffer's size at the same offset, then
    /// keeps only each char's low byte. For example, 'é' (U+00E9) becomes 0xE9 and U+0100 becomes
    /// 0x00. It returns 0 for an empty buffer, -1 when the reader has nothing left, and otherwise
    /// the count read.
    /// </summary>
    public static int ReadBytes(TextReader reader, byte[] buffer, int offset, int length)
    {
        if (buffer.Length == 0)
            return 0;

        char[] validChars = new char[buffer.Length];

        // Because the scratch array has the buffer's length, offset + length must fit inside
        // buffer.Length or TextReader.Read throws.
        int read = reader.Read(validChars, offset, length);
        if (read == 0)
            return -1;

        for (int i = offset; i < (offset + read); ++i)
            buffer[i] = (byte)validChars[i];

        return read;
    }

    internal static byte[] ToUtf8Bytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    internal static char[] ToUtf8Chars(byte[] data)
    {
        return Encoding.UTF8.GetChars(data);
    }
}
/// <summary>
/// PDF link annotation that writes either a /Dest entry for a named destination or an /A action for
/// a URL. destinationIsName, fixed at construction, selects the branch.
/// </summary>
internal sealed class PdfLinkAnnotation : PdfAnnotation2
{
    /// <summary>
    /// Gets a value indicating whether the destination value is a name.
    /// </summary>
    private readonly bool destinationIsName;
    /// <summary>
    /// The raw name or URL exactly as passed in; its meaning depends on destinationIsName.
    /// </summary>
    private readonly String destination;

    private PdfDestination destinationValue;
    private PdfActionWriter actionValue;

    /// <summary>
    /// For URL links the action is built right away. For named links the destination is resolved
    /// later, in WriteContent with the named-destination table.
    /// </summary>
    internal PdfLinkAnnotation(FormFieldContext context, RectangleF rect, String d, bool f) : base(context, rect, AnnotationSubtype.Link)
    {
        destination = d;
        destinationIsName = f;
        setActionValue(d, context);
    }

    protected override void WriteContent(PdfWriter writer)
    {
        // PDF/A output gets annotation flags 4, which is the PDF Print flag.
        if (GetOwner().DocumentInfo().IsPdfACompliant())
        {
            writer.WriteEntry("/F", 4);
        }
        // A border style of width 0 keeps viewers from drawing a box around the link.
        if (!GetOwner().Parent().ShowLinkBorders())
        {
            // forbid border drawing
            writer.WriteRawEntry("/BS", "<</Type/Border/S/S/W 0>>");
        }

        if (destinationIsName)
        {
            // A named link whose name was not found writes neither /Dest nor /A, leaving the
            // annotation without a target.
            if (destinationValue != null)
            {
                writer.WriteEntry("/Dest");
                destinationValue.Write(writer);
            }
        } else {
            writer.WriteEntry("/A");
            actionValue.WriteAction(writer);
        }

        // The structure-parent entry is written only for a positive priority value.
        if (GetPriority() > 0)
            writer.WriteEntry("/StructParent", GetPriority());
    }

    internal override void WriteContent(FontStream stream, StringKeyDictionary<PdfDestination> namedDestinations)
    {
        // Resolves the name against the table first, so destinationValue is set before this
        // annotation is written.
        setDestinationValue(namedDestinations);
        WriteTo(stream);
    }

    /// <summary>
    /// Gets the destination.
    /// </summary>
    internal PdfDestination GetDestination()
    {
        PdfLinkAnnotation localThis = this;
        return localThis.destinationValue;
    }
    internal void SetDestination(PdfDestination destination)
    {
        destinationValue = destination;
    }

    /// <summary>
    /// Gets the destination name.
    /// </summary>
    internal String GetDestinationName()
    {
        PdfLinkAnnotation localThis = this;
        return localThis.destination;
    }

    /// <summary>
    /// Sets the destination
    /// </summary>
    private void setDestinationValue(StringKeyDictionary<PdfDestination> namedDestinations)
    {
        // Tries the plain name, then the same name with a "#" prefix; for example, "ch1" falls
        // back to "#ch1". URL links are left untouched.
        if (destinationIsName)
        {
            destinationValue = namedDestinations[destination];
            if (destinationValue == null)
                destinationValue = namedDestinations["#" + destination];
        }
    }

    private void setActionValue(String name, FormFieldContext context)
    {
        PdfLinkAnnotation localThis = this;
        if (!localThis.destinationIsName)
        {
            // The parent setting chooses between a JavaScript launch action and a plain URI
            // action. The choice is made once, at construction.
            if (context.Parent().UseJavaScriptLinks())
                actionValue = new LaunchUrlScript(name, true);
            else
                actionValue = new UriElement(name);
        }
    }

    /// <summary>
    /// Gets if destination is name.
    /// </summary>
    internal bool IsNamed()
    {
        PdfLinkAnnotation localThis = this;
        return localThis.destinationIsName;
    }
}
internal sealed class CadSpreadsheetConverter : ConversionJob
{
    /// <summary>
    /// Built by ConversionJob.PairFileTypes from CadConverter2.CanLoad and the listed spreadsheet
    /// output types.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CadConverter2.CanLoad, new FileType[] {
        SpreadsheetFileType.Xls, SpreadsheetFileType.Xlsx, SpreadsheetFileType.Xlsm, SpreadsheetFileType.Xlsb,
        SpreadsheetFileType.Csv, SpreadsheetFileType.Ods, SpreadsheetFileType.Xltx, SpreadsheetFileType.Xltm,
        SpreadsheetFileType.Garvira, SpreadsheetFileType.Xlam });

    /// <summary>
    /// Page-by-page output always throws, so this conversion can only produce a whole document.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int page, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
    {
        throw new NotSupportedException("Saving cad to cells by page is not supported");
    }
}
internal sealed class ConfiguredLoader : LoadOptionsBase
{
    /// <summary>
    /// Created in every constructor after the base constructor has run, so it can read the base's
    /// Format and Password.
    /// </summary>
    public IPayloadItem bindings;

    public ConfiguredLoader(DocumentFormat format, string source) : base(format, source)
    {
        bindings = LoadOptionsFactory.CreateArchiveWithPassword(Format, Password);
    }

    public ConfiguredLoader(DocumentFormat format, string source, bool option) : base(format, source, option)
    {
        bindings = LoadOptionsFactory.CreateArchiveWithPassword(Format, Password);
    }

    public ConfiguredLoader(DocumentFormat format, string source, string extra, bool option) : base(format, source, extra, option)
    {
        bindings = LoadOptionsFactory.CreateArchiveWithPassword(Format, Password);
    }
}
internal sealed class TiffPageSource : ImageLoader5<TiffImage>
{
    protected override int GetPageCount()
    {
        // A TIFF with no frame array reports zero pages instead of throwing.
        if (GetImage().Frames == null) 
            return 0;
        else
            return GetImage().Frames.Length;
    }

    protected override TiffImage LoadImage(BaseViewOptions options)
    {
        SelneNo.Image image = ImageLoader.LoadImage(GetStream(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        // Content that loads but is not TIFF is rejected. The image is disposed before the throw,
        // and the message names the detected format in uppercase.
        if (image.FileFormat != SelneNo.FileFormat.Tiff)
        {
            string actualFormat = image.FileFormat.ToString("G").ToUpper();
            image.Dispose();
            throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(string.Format("Failed to load TIFF. Actual file format is: {0}. Please change file extension and try one more time.", actualFormat));
        }

        return image as TiffImage;
    }

    protected override IntPair3 GetPageSize(int pageNumber)
    {
        // Page numbers are 1-based, so page 1 reads Frames[0].
        TiffFrame frame = GetImage().Frames[pageNumber - 1];
        return new IntPair3(frame.Width, frame.Height);
    }
}
/// <summary>
/// Runs a background thread, started by the constructor, that reads messages from the socket and
/// hands each one to receiverTask until Dispose is called.
/// </summary>
internal sealed class BackgroundReceiver : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ErrorLogger error;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NodeContext2 receiverTask;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ISocketHost socket;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile bool disposed;

    public BackgroundReceiver(ErrorLogger error, NodeContext2 recTask, ISocketHost socketHost)
    {
        this.error = error;
        receiverTask = recTask;
        socket = socketHost;
        // A background thread does not keep the process alive at shutdown.
        Thread receiver = new System.Threading.Thread(reader) { IsBackground = true };
        receiver.Start();
    }

    public void Dispose()
    {
        // Once the flag is set, the reader stops and receive errors are no longer logged.
        disposed = true;
    }

    private void reader()
    {
        byte[] data = null;
        // Dispose only sets the flag; the loop ends at its next check, or at the next exception.
        while (!disposed)
        {
            try
            {
                // After a message is delivered the socket is switched to non-blocking; after an
                // error it is switched back to blocking before the next read.
                data = SocketReader.ReadMessage(socket.Socket());
                receiverTask.OnDataReceived(data);
                socket.SetBlocking(false);
            }
            catch (Exception ex) 
            {
                // Errors raised after disposal end the thread without being logged.
                if (disposed)
                    return;
                error.LogError("Error receiving data", ex);
                socket.SetBlocking(true);
            }
        }
    }
}
/// <summary>
/// Immutable pair with value equality. Two pairs are equal when both components are equal under
/// their default comparers.
/// </summary>
internal sealed class Pair3<T1, T2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T1 first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T2 second;

    [DebuggerHidden]
    public Pair3(T1 first, T2 second)
    {
        this.first = first;
        this.second = second;
    }

    public T1 First()
    {
        Pair3<T1, T2> localThis = this;
        return localThis.first;
    }

    public T2 Second()
    {
        Pair3<T1, T2> localThis = this;
        return localThis.second;
    }

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        Pair3<T1, T2> other;
        Pair3<T1, T2> localThis = this;
        // The cast yields null for a non-pair argument. Comparing it with this reference-equally
        // short-circuits the case where obj is the same instance.
        if (localThis == (other = obj as Pair3<T1, T2>))
        {
            return true;
        }
        // The default comparers treat two null components as equal.
        return (other != null && EqualityComparer<T1>.Default.Equals(first, other.first) && EqualityComparer<T2>.Default.Equals(second, other.second));
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        // Both components are hashed with the same default comparers Equals uses, so equal pairs
        // always give equal hash codes.
        return (214255057 + EqualityComparer<T1>.Default.GetHashCode(first)) * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(second);
    }

    [DebuggerHidden]
    public override String ToString()
    {
        // Null components are passed as null, which string.Format renders as empty text.
        return string.Format((IFormatProvider)null, "{{ <>h__TransparentIdentifier0 = {0}, oldString = {1} }}", first != null ? first.ToString() : null, second != null ? second.ToString() : null);
    }
}
