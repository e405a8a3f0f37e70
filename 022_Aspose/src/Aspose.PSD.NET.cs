    /// <summary>
    /// Gathers internal helpers for the PSD image pipeline: a lock-free-read metadata cache, a
    /// stream wrapper with its own cursor, a reflection-based binary property serializer, pixel
    /// unpackers and row writers, and a JPEG region reader that decodes strips in batches. Several
    /// of these types share state in set ways. ConverterCache and SynchronizedStream2 coordinate
    /// threads through a lock object. PropertySerializer writes and reads entries in the same list
    /// order. PartialRawDataReader registers itself as an observer of its decoder, so the decoder's
    /// callbacks drive conversion and delivery of each decoded batch.
    /// </summary>
    internal sealed class ConverterCache : JsonStringResolver
    {
        /// <summary>
        /// Copy-on-write map shared by all instances: readers use whatever dictionary reference
        /// they see without locking, and writers only ever replace the whole reference under
        /// syncLock, never mutate a published dictionary.
        /// </summary>
        private  static System.Collections.Generic.Dictionary<TypePairKey<System.Type, System.Type>, TypeMetadata>  cache;

        /// <summary>
        /// Builds a BoolOptionsFormatter with both of its flags switched on and stores it in the
        /// inherited aosn field before the instance is used.
        /// </summary>
        public ConverterCache()
        {
            BoolOptionsFormatter  formatter = new BoolOptionsFormatter();
            formatter.SetCaseFlag(true);
            formatter.SetSuffixFlag(true);
            this.aosn = formatter;
            return;
        }

        private  static readonly object  syncLock = new object();

        private  static readonly StringPool  stringPool = new StringPool();

        /// <summary>
        /// Returns cached metadata for the pair (this resolver's runtime type, requested type),
        /// computing it with base.kmb on a miss; a null type throws ArgumentNullException.
        /// </summary>
        public override TypeMetadata  GetConverter(System.Type  type)
        {
            if (type == null)
            {
                throw new System.ArgumentNullException(StringTable.DecodeString(2109226196));
            }
            TypePairKey<System.Type, System.Type>  key = new TypePairKey<System.Type, System.Type>(this.GetType(), type);
            // Takes one snapshot of the shared reference so the null check and the lookup below
            // see the same dictionary even if another thread publishes a new one meanwhile.
            System.Collections.Generic.Dictionary<TypePairKey<System.Type, System.Type>, TypeMetadata>  current = cache;
            TypeMetadata  metadata;
            if (current == null || !current.TryGetValue(key, out metadata))
            {
                // Computed outside the lock, so two threads missing at once may both call kmb;
                // each returns its own result and the later writer's value stays in the cache.
                metadata = base.kmb(type);
                object  lockObject = syncLock;
                System.Threading.Monitor.Enter(lockObject);
                try
                {
                    // Re-reads the shared reference inside the lock so entries published by other
                    // threads since the first snapshot are carried into the copy rather than lost.
                    current = cache;
                    // Copies the current map (or starts an empty one) so readers holding the old
                    // reference never see it change; with n entries each insert costs an O(n)
                    // copy.
                    System.Collections.Generic.Dictionary<TypePairKey<System.Type, System.Type>, TypeMetadata>  updated = current != null ? new System.Collections.Generic.Dictionary<TypePairKey<System.Type, System.Type>, TypeMetadata>(current) : new System.Collections.Generic.Dictionary<TypePairKey<System.Type, System.Type>, TypeMetadata>();
                    updated[key] = metadata;
                    // Publishing by a single reference assignment means a reader sees either the
                    // old or the new dictionary, never a half-built one.
                    cache = updated;
                }
                finally
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
            return metadata;
        }

        /// <summary>
        /// Hands out the same static StringPool to every instance and every caller.
        /// </summary>
        internal override StringPool  GetDefaultOptions()
        {
            return stringPool;
        }
    }
    /// <summary>
    /// Exposes one shared eight-byte array; every call returns the same instance, so a write into
    /// the returned array is seen by all later callers.
    /// </summary>
    internal sealed class PngSignatures
    {
        private  static readonly byte[]  pngSignature = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[]  GetPngSignature()
        {
            return pngSignature;
        }
    }
    /// <summary>
    /// Adds no members; it only gives SpecialItem a concrete sealed type.
    /// </summary>
    internal sealed class EmptyBase : SpecialItem
    {
    }
    /// <summary>
    /// Wraps a stream so several wrappers can share one inner stream and one lock while each keeps
    /// its own read/write cursor. Every inner access that depends on position moves the inner
    /// stream to this wrapper's cursor, performs the operation, and puts the inner position back.
    /// </summary>
    internal sealed class SynchronizedStream2 : System.IO.Stream, ISynchronizable, System.IDisposable
    {
        /// <summary>
        /// True only when the constructor obtained the inner stream from StreamCache; Dispose then
        /// gives that stream back to the cache.
        /// </summary>
        private readonly bool  ownsStream;

        private readonly System.IO.Stream  innerStream;

        /// <summary>
        /// Lock shared with every other wrapper over the same ISynchronizable stream, which is what
        /// serialises their inner seeks, reads and writes.
        /// </summary>
        private readonly object  syncRoot;

        /// <summary>
        /// This wrapper's private cursor; it is independent of innerStream.Position and is read and
        /// changed without taking the lock.
        /// </summary>
        private long  position;

        public SynchronizedStream2(System.IO.Stream  stream)
        {
            // Wrapping another SynchronizedStream2 unwraps it first, so wrappers never nest and
            // all of them share the innermost stream's lock.
            SynchronizedStream2  wrapper = stream as SynchronizedStream2;
            if (wrapper != null)
            {
                stream = wrapper.GetInnerStream();
            }
            // A stream that already exposes a SyncRoot is used directly and stays owned by the
            // caller; ownsStream remains false.
            ISynchronizable  synchronizable = stream as ISynchronizable;
            if (synchronizable != null)
            {
                this.syncRoot = synchronizable.SyncRoot;
            }
            else
            {
                // A plain stream is replaced by one from StreamCache.ReadPacket, which must
                // implement ISynchronizable; this wrapper then owns it and returns it on Dispose.
                stream = StreamCache.GetInstance().ReadPacket(stream);
                synchronizable = (ISynchronizable)stream;
                if (synchronizable != null)
                {
                    this.syncRoot = synchronizable.SyncRoot;
                }
                this.ownsStream = true;
            }
            this.innerStream = stream;
            return;
        }

        public override bool  CanRead
        {
            get
            {
                bool  result = false;
                object  asSyncRoot = default(object);
                try
                {
                    // Monitor.Enter with the ref flag lets the finally block call Exit only when
                    // the lock was actually taken, even if Enter itself throws. The same pattern
                    // is used by every locked member below.
                    System.Threading.Monitor.Enter(asSyncRoot = this.SyncRoot, ref result);
                    return this.innerStream.CanRead;
                }
                finally
                {
                    if (result)
                    {
                        System.Threading.Monitor.Exit(asSyncRoot);
                    }
                }
            }
        }

        public override bool  CanSeek
        {
            get
            {
                bool  result = false;
                object  asSyncRoot = default(object);
                try
                {
                    System.Threading.Monitor.Enter(asSyncRoot = this.SyncRoot, ref result);
                    return this.innerStream.CanSeek;
                }
                finally
                {
                    if (result)
                    {
                        System.Threading.Monitor.Exit(asSyncRoot);
                    }
                }
            }
        }

        public override bool  CanWrite
        {
            get
            {
                bool  result = false;
                object  lockObject = default(object);
                try
                {
                    System.Threading.Monitor.Enter(lockObject = this.syncRoot, ref result);
                    return this.innerStream.CanWrite;
                }
                finally
                {
                    if (result)
                    {
                        System.Threading.Monitor.Exit(lockObject);
                    }
                }
            }
        }

        public override long  Length
        {
            get
            {
                bool  result = false;
                object  lockObject = default(object);
                try
                {
                    System.Threading.Monitor.Enter(lockObject = this.syncRoot, ref result);
                    return this.innerStream.Length;
                }
                finally
                {
                    if (result)
                    {
                        System.Threading.Monitor.Exit(lockObject);
                    }
                }
            }
        }

        /// <summary>
        /// Only moves this wrapper's cursor; the inner stream is not touched until the next Read or
        /// Write, so any long value is accepted here.
        /// </summary>
        public override long  Position
        {
            get
            {
                return this.position;
            }

            set
            {
                this.position = value;
            }
        }

        /// <summary>
        /// Returns the shared inner stream; using it directly bypasses both the lock and this
        /// wrapper's cursor.
        /// </summary>
        public System.IO.Stream  GetInnerStream()
        {
            return this.innerStream;
        }

        public object  SyncRoot
        {
            get
            {
                return this.syncRoot;
            }
        }

        public override void  Flush()
        {
            bool  result = false;
            object  lockObject = default(object);
            try
            {
                System.Threading.Monitor.Enter(lockObject = this.syncRoot, ref result);
                this.innerStream.Flush();
            }
            finally
            {
                if (result)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }

        /// <summary>
        /// Computes the new cursor without touching the inner stream; for example, with Length 100,
        /// Seek(-10, End) sets Position to 90 and returns 90.
        /// </summary>
        public override long  Seek(long  offset, System.IO.SeekOrigin  origin)
        {
            System.IO.SeekOrigin  seekOrigin = origin;
            switch (seekOrigin)
            {
                case System.IO.SeekOrigin.Begin:
                    this.Position = offset;
                    break;
                case System.IO.SeekOrigin.Current:
                    this.Position += offset;
                    break;
                case System.IO.SeekOrigin.End:
                    // Length takes the lock, but the assignment to Position happens afterwards,
                    // outside it.
                    this.Position = this.Length + offset;
                    break;
                default:
                    // Any value other than Begin, Current or End throws
                    // ArgumentOutOfRangeException and leaves the cursor unchanged.
                    throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109675687));
            }
            return this.Position;
        }

        public override void  SetLength(long  value)
        {
            bool  result = false;
            object  lockObject = default(object);
            try
            {
                System.Threading.Monitor.Enter(lockObject = this.syncRoot, ref result);
                this.innerStream.SetLength(value);
            }
            finally
            {
                if (result)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }

        /// <summary>
        /// Reads at this wrapper's cursor while holding the shared lock, restores the inner
        /// position for the other wrappers, and advances the cursor by the bytes actually read. At
        /// end of stream 0 is read and the cursor stays put.
        /// </summary>
        public override int  Read(byte[]  buffer, int  offset, int  count)
        {
            int  bytesRead = 0;
            bool  result = false;
            object  lockObject = default(object);
            try
            {
                System.Threading.Monitor.Enter(lockObject = this.syncRoot, ref result);
                // Saving and restoring the inner position means another wrapper over the same
                // stream never finds it moved by this call.
                long  savedPosition = this.innerStream.Position;
                this.innerStream.Position = this.Position;
                bytesRead = this.innerStream.Read(buffer, offset, count);
                this.innerStream.Position = savedPosition;
            }
            finally
            {
                if (result)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
            // Advanced after the lock is released, by bytesRead rather than count, so a short read
            // leaves the cursor right after the last byte delivered.
            this.Position += bytesRead;
            return bytesRead;
        }

        /// <summary>
        /// Writes at this wrapper's cursor under the shared lock and restores the inner position;
        /// the cursor then moves by the full count because Stream.Write either writes everything or
        /// throws.
        /// </summary>
        public override void  Write(byte[]  buffer, int  offset, int  count)
        {
            bool  result = false;
            object  lockObject = default(object);
            try
            {
                System.Threading.Monitor.Enter(lockObject = this.syncRoot, ref result);
                long  savedPosition = this.innerStream.Position;
                this.innerStream.Position = this.Position;
                this.innerStream.Write(buffer, offset, count);
                this.innerStream.Position = savedPosition;
            }
            finally
            {
                if (result)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
            this.Position += count;
        }

        /// <summary>
        /// Only a stream this wrapper took from StreamCache is handed back, and only when it is a
        /// SynchronizedStream. A caller-supplied stream is left open for its owner.
        /// </summary>
        public void  Dispose()
        {
            if (this.ownsStream)
            {
                SynchronizedStream  synchronizedStream = this.innerStream as SynchronizedStream;
                if (synchronizedStream != null)
                {
                    StreamCache.GetInstance().WritePacket(synchronizedStream);
                }
            }
            base.Dispose();
        }
    }
    /// <summary>
    /// Key type whose identity is its text: two tokens are equal exactly when their strings are
    /// equal, and the hash comes from the string.
    /// </summary>
    internal sealed class NamedToken : EquatableKey
    {
        private string  text;

        /// <summary>
        /// Single shared instance built by the static constructor; callers that change it with
        /// SetText change it for every user.
        /// </summary>
        private  static readonly NamedToken  empty;

        public NamedToken(string  text)
        {
            this.text = text;
            return;
        }

        static NamedToken()
        {
            NamedToken.empty = new NamedToken(StringTable.DecodeString(2109496522));
            return;
        }

        public string  GetText()
        {
            return this.text;
        }

        /// <summary>
        /// Changing the text changes both equality and hash code, so a token must not be modified
        /// while it sits in a hashed collection.
        /// </summary>
        public void  SetText(string  value)
        {
            this.text = value;
        }

        public static NamedToken  GetEmpty()
        {
            return empty;
        }

        public override string  ToString()
        {
            return this.text;
        }

        /// <summary>
        /// A null argument or a non-NamedToken gives false; two tokens whose text is null compare
        /// equal through string ==.
        /// </summary>
        public override bool  Equals(object  obj)
        {
            NamedToken  other = obj as NamedToken;
            return (object)other != null && this.text == other.text;
        }

        public override int  GetHashCode()
        {
            return this.text.GetHashCode();
        }

        /// <summary>
        /// Already canonical, so it returns itself and not a copy.
        /// </summary>
        public override EquatableKey  AsCanonical()
        {
            return this;
        }
    }
    /// <summary>
    /// Maps the TIFF file standard in the options to the object that supplies its tag list.
    /// </summary>
    internal static class TiffHandlerFactory
    {
        /// <summary>
        /// Null options throw ArgumentNullException. Baseline gives TiffRequiredTags, Extended
        /// gives PlaceholderNode, and any other standard value falls through to DefaultConverter.
        /// </summary>
        public static ITagListProvider  CreateHandler(Aspose.PSD.ImageOptions.TiffOptions  options)
        {
            if (options == null)
            {
                throw new System.ArgumentNullException(StringTable.DecodeString(2109697997));
            }
            Aspose.PSD.FileFormats.Tiff.Enums.TiffFileStandards  standard = options.FileStandard;
            ITagListProvider  handler;
            switch (standard)
            {
                case Aspose.PSD.FileFormats.Tiff.Enums.TiffFileStandards.Baseline:
                    handler = new TiffRequiredTags();
                    break;
                case Aspose.PSD.FileFormats.Tiff.Enums.TiffFileStandards.Extended:
                    handler = new PlaceholderNode();
                    break;
                default:
                    handler = new DefaultConverter();
                    break;
            }
            return handler;
        }
    }
    internal sealed partial class PropertySerializer : IBinarySerializer
    {
        /// <summary>
        /// Serializes instances of targetType property by property in the order the properties were
        /// added; ReadObject expects that same order, so both sides must be built with identical
        /// AddProperty sequences.
        /// </summary>
        private readonly System.Type  targetType;

        /// <summary>
        /// Ordered list that fixes the binary layout; entries for which atge() is true are written
        /// with a recorded size so that reading can skip over them.
        /// </summary>
        private readonly System.Collections.Generic.List<PropertySerializer.PropertyEntry>  entries;

        public PropertySerializer(System.Type  targetType)
        {
            this.targetType = targetType;
            this.entries = new System.Collections.Generic.List<PropertySerializer.PropertyEntry>();
            return;
        }

        /// <summary>
        /// Stores the property and its DynamicProxyFactory.IsProxiedProperty result in a new entry
        /// through the two acub overloads, then appends it, which fixes its place in the stream.
        /// </summary>
        public void  AddProperty(System.Reflection.PropertyInfo  property)
        {
            System.Collections.Generic.List<PropertySerializer.PropertyEntry>  list = this.entries;
            PropertySerializer.PropertyEntry  entry = new PropertySerializer.PropertyEntry();
            entry.acub(property);
            entry.acub(DynamicProxyFactory.IsProxiedProperty(property));
            list.Add(entry);
        }

        /// <summary>
        /// Layout: presence bool; int32 k; k int64 size placeholders; then each property value in
        /// entry order. Afterwards the placeholders are patched with the real byte sizes of the k
        /// entries whose atge() is true. The writer's BaseStream must therefore support seeking.
        /// </summary>
        public void  WriteObject(object  value, System.IO.BinaryWriter  writer)
        {
            // A null object is written as just a false flag with nothing after it, and ReadObject
            // turns that back into null.
            writer.Write(!(value == null));
            if (value == null)
            {
                return;
            }
            // First pass only counts the size-tracked entries so the header can reserve exactly
            // one 8-byte slot for each of them.
            int  count = 0;
            int  index;
            for (index = 0; index < this.entries.Count; index++)
            {
                PropertySerializer.PropertyEntry  entry = this.entries[index];
                if (entry.atge())
                {
                    count++;
                }
            }
            long  start;
            {
                // Header position is taken after the presence flag, so it points at the int32
                // count and the size slots start 4 bytes later.
                long  headerPosition = writer.BaseStream.Position;
                writer.Write(count);
                if (count > 0)
                {
                    for (var  i = 0; i < count; i++)
                    {
                        writer.Write(0L);
                    }
                }
                // Sizes are collected in entry order; the index into this array matches the order
                // of slots in the header.
                long[]  sizes = new long[count];
                count = 0;
                for (index = 0; index < this.entries.Count; index++)
                {
                    PropertySerializer.PropertyEntry  entry = this.entries[index];
                    object  propertyValue = entry.acub().GetValue(value, (object[])null);
                    System.Type  propertyType = entry.acub().PropertyType;
                    // A size-tracked entry is written whatever its CanWrite value, and its byte
                    // length is recorded. Other entries are written only when the property has a
                    // setter, matching what ReadObject can restore.
                    if (entry.atge())
                    {
                        start = writer.BaseStream.Position;
                        ObjectSerializer.aaqh(propertyValue, propertyType, writer);
                        sizes[count++] = writer.BaseStream.Position - start;
                    }
                    else if (entry.acub().CanWrite)
                    {
                        ObjectSerializer.aaqh(propertyValue, propertyType, writer);
                    }
                }
                long  endPosition = writer.BaseStream.Position;
                if (count > 0)
                {
                    // Jumps back past the 4-byte count to overwrite the placeholders; for example,
                    // two tracked values of 12 and 30 bytes leave the header as int 2, long 12,
                    // long 30.
                    writer.BaseStream.Position = headerPosition + 4L;
                    for (var  i = 0; i < count; i++)
                    {
                        writer.Write(sizes[i]);
                    }
                    // Returns to the end of the data so the next write continues after this object
                    // and not inside its header.
                    writer.BaseStream.Position = endPosition;
                }
            }
        }

        /// <summary>
        /// Reads the layout written by WriteObject into an object produced by ReaderActivator.
        /// Size-tracked properties are only registered with their stream position, not read, while
        /// settable ones are deserialized and assigned at once.
        /// </summary>
        public object  ReadObject(System.IO.BinaryReader  reader)
        {
            bool  hasValue = reader.ReadBoolean();
            if (!hasValue)
            {
                return null;
            }
            // Each header slot is the byte length of one size-tracked value, in the same order in
            // which those entries occur in the list.
            int  count = reader.ReadInt32();
            long[]  sizes = new long[count];
            int  index;
            for (index = 0; index < count; index++)
            {
                sizes[index] = reader.ReadInt64();
            }
            ISchemaRegistry  registry = ReaderActivator.CreateReader(this.targetType, reader);
            count = 0;
            long  start;
            for (index = 0; index < this.entries.Count; index++)
            {
                PropertySerializer.PropertyEntry  entry = this.entries[index];
                System.Type  propertyType = entry.acub().PropertyType;
                // Records name, absolute stream position and type, then jumps over the value using
                // its stored size, so the value's bytes are read later, if at all, through the
                // registry.
                if (entry.atge())
                {
                    start = reader.BaseStream.Position;
                    registry.Register(entry.acub().Name, reader.BaseStream.Position, propertyType);
                    reader.BaseStream.Position = start + sizes[count++];
                }
                else if (entry.acub().CanWrite)
                {
                    // Writable plain properties are read in place and assigned by reflection on
                    // the registry object, so the registry's runtime type must expose these
                    // properties.
                    object  propertyValue = ObjectSerializer.aaqh(propertyType, reader);
                    entry.acub().SetValue(registry, propertyValue, (object[])null);
                }
            }
            return registry;
        }

        private sealed partial class PropertyEntry
        {
            private System.Reflection.PropertyInfo  property;

            private bool  isProxied;
        }
    }
    /// <summary>
    /// Adapts a System.Xml element to the XMP node interfaces; each member forwards to one
    /// XmlElement call, as described on each.
    /// </summary>
    internal sealed class XmlElementWrapper : XmlNodeWrapper, IParentNode, IXmpNode
    {
        private readonly System.Xml.XmlElement  element;

        public XmlElementWrapper(System.Xml.XmlElement  element) : base(element)
        {
            this.element = element;
            return;
        }

        /// <summary>
        /// The child must be an XmlNodeWrapper whose GetNodeName() result is an XmlAttribute. The
        /// attribute is set on this element, replacing any attribute with the same qualified name,
        /// and the casts throw InvalidCastException otherwise.
        /// </summary>
        public void  AppendChild(IXmpNode  child)
        {
            XmlNodeWrapper  wrapper = (XmlNodeWrapper)child;
            this.element.SetAttributeNode((System.Xml.XmlAttribute)wrapper.GetNodeName());
        }

        /// <summary>
        /// Returns the prefix the element has in scope for the given namespace URI, using
        /// XmlElement.GetPrefixOfNamespace.
        /// </summary>
        public string  FindChildValue(string  namespaceUri)
        {
            return this.element.GetPrefixOfNamespace(namespaceUri);
        }

        /// <summary>
        /// Returns XmlElement.IsEmpty, which is true only for an element with no content that is
        /// written in short form.
        /// </summary>
        public bool  HasChildren
        {
            get
            {
                return this.element.IsEmpty;
            }
        }
    }
    internal sealed class NumericText
    {
        public NumericText()
        {
        }

        /// <summary>
        /// The index must be within data or IndexOutOfRangeException is thrown. A byte of 45 counts
        /// as numeric only when a next byte exists and is itself numeric; any other byte is tested
        /// alone.
        /// </summary>
        public static bool  IsNumericAt(byte[]  data, int  index)
        {
            if (data[index] == 45)
            {
                if (index + 1 <= data.Length - 1)
                {
                    return IsDigitChar(data[index + 1]);
                }
            }
            else
            {
                return IsDigitChar(data[index]);
            }
            return false;
        }

        /// <summary>
        /// Replaces each of two fixed strings with the invariant culture's decimal separator, so
        /// text using either of them parses under InvariantCulture.
        /// </summary>
        public static string  NormalizeDecimalSeparator(string  text)
        {
            return text.Replace(StringTable.DecodeString(2109499737), System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator).Replace(StringTable.DecodeString(2109488936), System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
        }

        /// <summary>
        /// Parses after normalising separators, with NumberStyles.Float and the invariant culture.
        /// Unparsable text yields 0, because TryParse overwrites value with zero on failure, and a
        /// null text throws.
        /// </summary>
        public static double  ParseDouble(string  text)
        {
            double  value = double.MinValue;
            double.TryParse(NumericText.NormalizeDecimalSeparator(text.ToString()), System.Globalization.NumberStyles.Float, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Converts the single byte to a one-character ASCII string and accepts it if
        /// double.TryParse with the current culture parses it; the digits 0–9 always pass.
        /// </summary>
        private static bool  IsDigitChar(byte  value)
        {
            string  text = System.Text.Encoding.ASCII.GetString(new byte[] { value });
            double  parsed;
            return double.TryParse(text, out parsed);
        }
    }
    /// <summary>
    /// Expands 1-bit-per-pixel data into ARGB ints through a precomputed table. Pixel rows are
    /// packed back to back, each width bits long with no byte padding, and within a byte the lowest
    /// bit is the leftmost pixel.
    /// </summary>
    internal sealed class IndexedBitUnpacker
    {
        /// <summary>
        /// 256 rows, one per possible byte value, each holding the 8 ARGB colours for that byte's
        /// bits from bit 0 to bit 7.
        /// </summary>
        private readonly int[][]  lookupTable;

        private readonly byte[]  data;

        /// <summary>
        /// Row length in pixels (bits), taken from bounds.Width; bounds.Left and bounds.Top play no
        /// part in addressing.
        /// </summary>
        private readonly int  width;

        /// <summary>
        /// Null or empty data throws ArgumentNullException before any table is built; the two
        /// colours come from the alpha and the optional palette.
        /// </summary>
        public IndexedBitUnpacker(byte  alpha, byte[]  data, Aspose.PSD.Rectangle  bounds, Aspose.PSD.IColorPalette  palette)
        {
            if (data == null || data.Length == 0)
            {
                throw new System.ArgumentNullException(StringTable.DecodeString(2109672258));
            }
            int[]  colors = IndexedBitUnpacker.CreateColorPair(alpha, palette);
            this.lookupTable = IndexedBitUnpacker.BuildLookupTable(colors);
            this.data = data;
            this.width = bounds.Width;
            return;
        }

        private static readonly byte[]  bitMasks = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };

        /// <summary>
        /// Unpacks a 1×1 area and returns its only value, so each call does the same work as a
        /// one-pixel Unpack.
        /// </summary>
        public int  GetPixelValue(int  x, int  y)
        {
            return this.Unpack(new Aspose.PSD.Rectangle(x, y, 1, 1))[0];
        }

        /// <summary>
        /// Returns the area's pixels row by row. For each row it starts at the row's absolute bit,
        /// copies a partial first byte from the table, then whole bytes of up to 8 pixels until the
        /// row's width is used up.
        /// </summary>
        public int[]  Unpack(Aspose.PSD.Rectangle  area)
        {
            int  chunk;
            int  bitIndex;
            int  remaining;
            int  rowStart;
            int  row;
            int  outputIndex;
            int  bitOffset;
            int  byteIndex;
            int  areaWidth = area.Width;
            int[]  result = new int[area.Width * area.Height];
            rowStart = 0;
            // Absolute bit index of the area's first pixel; for example, width 10, Left 3 and Top
            // 1 give 13, which is byte 1 at bit offset 5.
            bitIndex = area.Left + area.Top * this.width;
            for (row = 0; row < area.Height; row++)
            {
                outputIndex = rowStart;
                bitOffset = bitIndex % 8;
                remaining = areaWidth;
                // The first copy is limited to the bits left in the current byte; in the example
                // offset 5 leaves 3 pixels, or fewer if the area is narrower.
                chunk = System.Math.Min(8 - bitOffset, remaining);
                byteIndex = bitIndex / 8;
                while (chunk > 0)
                {
                    // The data byte selects its table row, so eight pixels are decoded without any
                    // per-bit arithmetic here.
                    int[]  pixels = this.lookupTable[(int)this.data[byteIndex]];
                    System.Array.Copy(pixels, bitOffset, result, outputIndex, chunk);
                    outputIndex += chunk;
                    remaining -= chunk;
                    bitOffset = 0;
                    byteIndex++;
                    // After the first byte every later byte starts at bit 0 and supplies up to 8
                    // pixels; the loop ends when remaining reaches 0.
                    chunk = System.Math.Min(8, remaining);
                }
                rowStart += areaWidth;
                // Moves down one source row by adding width bits, so the next row can start at a
                // different bit offset within its byte.
                bitIndex += this.width;
            }
            return result;
        }

        /// <summary>
        /// Picks the two colours for bit values 0 and 1: white then black, each with the given
        /// alpha in the top byte. With a non-empty palette both are snapped to their nearest
        /// palette entries.
        /// </summary>
        private static int[]  CreateColorPair(byte  alpha, Aspose.PSD.IColorPalette  palette)
        {
            int  first = alpha << 24 | ColorConversionHelper.WhiteArgb() & 16777215;
            int  second = alpha << 24 | ColorConversionHelper.BlackArgb() & 16777215;
            if (palette != null && palette.EntriesCount != 0)
            {
                first = palette.GetArgb32Color(palette.GetNearestColorIndex(first));
                second = palette.GetArgb32Color(palette.GetNearestColorIndex(second));
                // When both snap to the same entry, the palette's first and last entries are used
                // instead so that 0 and 1 still differ.
                if (second == first)
                {
                    first = palette.GetArgb32Color(0);
                    second = palette.GetArgb32Color(palette.EntriesCount - 1);
                }
            }
            // A one-entry palette, or one whose first and last colours match, still gives equal
            // colours and throws ArgumentException.
            if (first == second)
            {
                throw new System.ArgumentException(StringTable.DecodeString(2109672265), StringTable.DecodeString(2109672094));
            }
            int[]  colors = new int[2];
            colors[0] = first;
            colors[1] = second;
            return colors;
        }

        private static int[][]  BuildLookupTable(int[]  colors)
        {
            int[][]  table = new int[256][];
            for (var  value = 0; value < 256; value++)
            {
                table[value] = new int[8];
                for (var  bit = 0; bit < 8; bit++)
                {
                    // Masking with 1<<bit and shifting back yields 0 or 1; for byte 5 (binary 101)
                    // positions 0 to 3 get colours 1, 0, 1, 0.
                    table[value][bit] = colors[(value & IndexedBitUnpacker.bitMasks[bit]) >> bit];
                }
            }
            return table;
        }
    }
    /// <summary>
    /// Holds two three-element tables of scale factors as public static arrays; the references are
    /// readonly, but any caller can still change the elements.
    /// </summary>
    internal sealed class FilterConstants
    {
        public FilterConstants()
        {
        }

        public static readonly double[]  lowScaleFactors = new double[] { 1.732, 0.8292, 0.8292 };
        public static readonly double[]  highScaleFactors = new double[] { 1.732, 1.805, 1.573 };
    }
    /// <summary>
    /// Turns a canvas's layer content into dispatch calls: it obtains a transformer for the canvas,
    /// applies the export settings and offset, then sends each supported item to the target.
    /// </summary>
    internal sealed class LayerItemCollector : DrawCommand
    {
        public LayerItemCollector(IDispatcher  dispatcher) : base(dispatcher)
        {
        }

        /// <summary>
        /// Passes canvas.aeyj() itself to aekn.
        /// </summary>
        internal override void  Render(ExportSettings  settings, Canvas  canvas, fay  target)
        {
            IPointTransformer  transformer = ServiceLocator.GetInstance().GetExtraHandler().aekn(canvas.aeyj());
            this.RenderItems(transformer, settings, target);
        }

        internal override void  RenderDeferred(ExportSettings  settings, Canvas  canvas, fay  target)
        {
            // Passes a clone of canvas.aeyj() instead of the original; the clone goes through an
            // as cast, so a clone that is not a LayerSet becomes null.
            IPointTransformer  transformer = ServiceLocator.GetInstance().GetExtraHandler().aekn(canvas.aeyj().Clone() as LayerSet);
            this.RenderItems(transformer, settings, target);
        }

        /// <summary>
        /// Transformation happens before the dispatcher check, so it runs even when target is not
        /// an IDispatcher and nothing is dispatched.
        /// </summary>
        private void  RenderItems(IPointTransformer  transformer, ExportSettings  settings, fay  target)
        {
            transformer.ApplyTransform(settings);
            // The offset comes from settings.adpt() and settings.adpu(), applied after
            // ApplyTransform.
            transformer.Translate(settings.adpt(), settings.adpu());
            IDispatcher  dispatcher = target as IDispatcher;
            if (dispatcher != null)
            {
                // Each item is tested against ArcSegment, LineSegment, TriangleShape and
                // PointShape in that order, and the first match wins. Items of any other type are
                // skipped without error.
                foreach (IAffineMatrix  item in transformer.GetLocation().Layers())
                {
                    ArcSegment  arc = item as ArcSegment;
                    if (arc != null)
                    {
                        dispatcher.Dispatch(arc);
                    }
                    else
                    {
                        LineSegment  line = item as LineSegment;
                        if (line != null)
                        {
                            dispatcher.Dispatch(line);
                        }
                        else
                        {
                            TriangleShape  triangle = item as TriangleShape;
                            if (triangle != null)
                            {
                                dispatcher.Dispatch(triangle);
                            }
                            else if (item is PointShape)
                            {
                                // A PointShape match uses the parameterless Dispatch overload, so
                                // the point item itself is not passed on.
                                dispatcher.Dispatch();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Supplies byte sizes for a TIFF image and a filter that passes data through unchanged.
    /// </summary>
    internal sealed class TiffScanlineSizer : YCbCrSubsampledImage, IByteFilter
    {
        public TiffScanlineSizer(Aspose.PSD.ImageOptions.TiffOptions  options) : base(options)
        {
        }

        /// <summary>
        /// Returns the same list instance it was given, with no copy and no change.
        /// </summary>
        public System.Collections.Generic.IList<byte>  Filter(System.Collections.Generic.IList<byte>  data)
        {
            return data;
        }

        /// <summary>
        /// One plus the extra sample count plus two; for example, one extra sample gives 4.
        /// </summary>
        public int  RowSize
        {
            get
            {
                return 1 + base.extraSampleCount + 2;
            }
        }

        /// <summary>
        /// Width times height times RowSize; for example, 100×50 with RowSize 4 gives 20000.
        /// </summary>
        public long  TotalSize
        {
            get
            {
                return base.imageWidth * base.imageHeight * this.RowSize;
            }
        }
    }
    internal sealed partial class PartialRawDataReader : IRegionSetter
    {
        /// <summary>
        /// Region of the decoded scan buffer for the current batch: full aligned width, from the
        /// top of the batch's first strip down through its last strip.
        /// </summary>
        private Aspose.PSD.Rectangle  decodeArea;

        /// <summary>
        /// The requested pixels of the current batch in image coordinates; converters and delivery
        /// shift it by decodeArea's origin to address the decode buffer.
        /// </summary>
        private Aspose.PSD.Rectangle  targetArea;

        /// <summary>
        /// True only when explicit settings were given with a pixel format different from the
        /// decoder's native one. It selects the converter and adds a converted-size term to the
        /// memory estimate.
        /// </summary>
        private readonly bool  needsConversion;

        private readonly JpegScanDecoder  decoder;

        private readonly Aspose.PSD.IPartialRawDataLoader  loader;

        private readonly IImageSourceHolder  sourceHolder;

        private readonly Aspose.PSD.RawDataSettings  settings;

        private readonly IBufferPool<byte>  bufferPool;

        private object  converterState;

        private PixelRegionReader  regionReader;

        private Aspose.PSD.LoadOptions  loadOptions;

        private BlockKind  progressCallback;

        /// <summary>
        /// Null settings fall back to the decoder's own raw settings, which also leaves
        /// needsConversion false.
        /// </summary>
        public PartialRawDataReader(JpegScanDecoder  decoder, Aspose.PSD.IPartialRawDataLoader  loader, Aspose.PSD.RawDataSettings  settings, IImageSourceHolder  sourceHolder, Aspose.PSD.LoadOptions  loadOptions)
        {
            this.decoder = decoder;
            this.loader = loader;
            this.sourceHolder = sourceHolder;
            this.settings = settings ?? this.decoder.GetRawSettings();
            this.needsConversion = settings != null && !(this.decoder.GetRawSettings().PixelDataFormat.PixelFormat == settings.PixelDataFormat.PixelFormat);
            if (loadOptions != null)
            {
                // Load options, when present, go to ApplyLoadOptions and are kept for
                // DeliverPixels, which passes them on as a progress reporter.
                this.ApplyLoadOptions(loadOptions);
                this.loadOptions = loadOptions;
            }
            // Pool that returns arrays of at least the requested size; it is cleared at the end of
            // every SetRegion call.
            this.bufferPool = ArrayPoolBase<byte>.Create(ArrayPoolMode.ExactOrGreaterSize);
            return;
        }

        public BlockKind  GetProgressCallback()
        {
            return this.progressCallback;
        }

        public void  SetProgressCallback(BlockKind  callback)
        {
            this.progressCallback = callback;
        }

        /// <summary>
        /// Decodes the requested rectangle in batches of whole strips while holding the frame's
        /// lock. Each batch sets decodeArea and targetArea, builds the converter and buffers, and
        /// calls DecodeRegion, whose tile events reach HandleTileEvent for conversion and delivery.
        /// When a batch does not fit in memory, the batch size is halved and the same rows are
        /// tried again.
        /// </summary>
        public void  SetRegion(Aspose.PSD.Rectangle  rectangle)
        {
            int  budget;
            try
            {
                FrameHeader2  frame = this.decoder.GetDescriptor();
                Aspose.PSD.Multithreading.InterruptMonitor  monitor = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
                bool  result = false;
                object  asSyncRoot = default(object);
                try
                {
                    // The lock on frame.aswl().SyncRoot is held for the whole batch loop, so no
                    // other decode using the same source runs in between.
                    System.Threading.Monitor.Enter(asSyncRoot = frame.aswl().SyncRoot, ref result);
                    frame.aswl().asky();
                    // Registers this reader before decoding so the decoder's tile callbacks reach
                    // it; the outer finally removes it whatever happens.
                    this.decoder.AddObserver(this);
                    this.decoder.DecodeScan(frame.aswl(), rectangle, -1, -1, -1, false);
                    this.decoder.PrepareScanBuffer();
                    // Clips the request to the frame's dimensions from aryq() and aryr(); all
                    // later strip arithmetic uses the clipped rectangle.
                    rectangle = Aspose.PSD.Rectangle.Intersect(new Aspose.PSD.Rectangle(0, 0, (int)frame.aswd().aryq(), (int)frame.aswd().aryr()), rectangle);
                    // Decode width is rounded up to a multiple of 8*aryo(); the rows are therefore
                    // at least as wide as the image and padded at the right.
                    int  alignedWidth = BitMath2.RoundUpToMultiple(frame.aswd().aryq(), 8 * frame.aswd().aryo());
                    int  stripHeight = 8 * frame.aswd().vxn();
                    // Index of the image's last strip; with height 100 and strip height 16,
                    // ceil(100/16) − 1 = 6.
                    int  lastStrip = BitMath2.CeilDivide(frame.aswd().aryr(), stripHeight) - 1;
                    int  top = rectangle.Top;
                    int  bottom = rectangle.Bottom;
                    // Strips covered by the request; for Top 20, Bottom 70 and strip height 16,
                    // strips 1 to 4 are covered, so stripCount is 4.
                    int  firstStrip = rectangle.Top / stripHeight;
                    int  lastBatchStrip = BitMath2.CeilDivide(rectangle.Bottom, stripHeight) - 1;
                    int  finalStrip = lastBatchStrip;
                    int  stripCount = lastBatchStrip - firstStrip + 1;
                    Aspose.PSD.Rectangle  area = default(Aspose.PSD.Rectangle);
                    // Each pass handles rows top to bottom; after an out-of-memory retry the same
                    // top is processed again with a smaller batch.
                    while (top < rectangle.Bottom)
                    {
                        // Checked before each batch, so an interruption requested from another
                        // thread stops decoding between batches rather than in the middle of one.
                        if (monitor != null && monitor.IsInterrupted)
                        {
                            throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
                        }
                        try
                        {
                            area.Left = rectangle.Left;
                            area.Top = top;
                            area.Width = rectangle.Width;
                            area.Height = bottom - top;
                            // Memory budget: half of what the progress callback's qvq reports for
                            // this reader, then combined with the largest allowed allocation
                            // through BlockKind.qvq.
                            budget = (int)this.GetProgressCallback().qvq((object)this) / 2;
                            budget = BlockKind.qvq(budget, ArrayHelper2.GetMaxAllocationSize());
                            if (budget > 0)
                            {
                                long  required = this.EstimateMemory(firstStrip, lastBatchStrip, lastStrip, alignedWidth, stripHeight, area);
                                // An estimate over budget raises OutOfMemoryException on purpose
                                // to enter the halving path below; a single-strip batch is
                                // attempted anyway.
                                if (required > budget && firstStrip != lastBatchStrip)
                                {
                                    throw new System.OutOfMemoryException();
                                }
                            }
                            // The decode buffer always starts at x = 0 and at the top of the
                            // batch's first strip, so it may start above targetArea.Top.
                            this.decodeArea = new Aspose.PSD.Rectangle(0, firstStrip * stripHeight, alignedWidth, stripCount * stripHeight);
                            this.targetArea = area;
                            this.CreateDecoder();
                            this.EnsureComponentBuffers(stripCount, alignedWidth, stripHeight);
                            this.decoder.DecodeRegion(firstStrip, lastBatchStrip, lastStrip, area);
                            this.GetProgressCallback().aqzx();
                        }
                        catch (System.OutOfMemoryException)
                        {
                            // Drops every component buffer so the next, smaller attempt allocates
                            // fresh arrays of the reduced size.
                            if (this.decoder.lgs() != null)
                            {
                                for (int  componentIndex = 0; componentIndex < frame.aswd().arym().Length; componentIndex++)
                                {
                                    this.decoder.lgs()[componentIndex] = null;
                                }
                            }
                            // Halves the batch and retries from the same top; for example, four
                            // strips from strip 1 become strips 1–2, with bottom min(48, 70) = 48.
                            if (stripCount > 1)
                            {
                                stripCount >>= 1;
                                lastBatchStrip = firstStrip + stripCount - 1;
                                bottom = System.Math.Min((lastBatchStrip + 1) * stripHeight, rectangle.Bottom);
                                continue;
                            }
                            // Only a batch that is already a single strip rethrows, so the
                            // exception reaches the caller only when the request cannot be made
                            // smaller.
                            throw;
                        }
                        // Continues right after the batch just finished.
                        top = bottom;
                        if (top < rectangle.Bottom)
                        {
                            // Later batches keep the current, possibly reduced, strip count; in
                            // the example the next batch starts at row 48, strip 3.
                            firstStrip = top / stripHeight;
                            lastBatchStrip = firstStrip + stripCount - 1;
                            // Stops the batch at the request's last strip; the example becomes
                            // strips 3–4, with bottom min(80, 70) = 70.
                            if (lastBatchStrip > finalStrip)
                            {
                                lastBatchStrip = finalStrip;
                                stripCount = finalStrip - firstStrip + 1;
                            }
                            bottom = System.Math.Min((lastBatchStrip + 1) * stripHeight, rectangle.Bottom);
                        }
                    }
                }
                finally
                {
                    if (result)
                    {
                        System.Threading.Monitor.Exit(asSyncRoot);
                    }
                }
            }
            finally
            {
                // Runs even after failures: it detaches from the decoder, releases pooled buffers
                // and calls the progress callback's aqzt and aqzx.
                this.decoder.RemoveObserver(this);
                this.bufferPool.Clear();
                this.GetProgressCallback().aqzt((object)this);
                this.GetProgressCallback().aqzx();
            }
        }

        /// <summary>
        /// Adds up the bytes a batch would need: component scan buffers, per-component tables at 16
        /// bytes per cell, the batch's pixel area per component, and, when converting, that area
        /// scaled by the ratio of target to source channels.
        /// </summary>
        private long  EstimateMemory(int  firstStrip, int  lastStrip, int  lastStripIndex, int  width, int  stripHeight, Aspose.PSD.Rectangle  area)
        {
            FrameHeader2  frame = this.decoder.GetDescriptor();
            long  result = 0L;
            int  stripCount = lastStrip - firstStrip + 1;
            int  componentCount = frame.aswd().arym().Length;
            // Strips × aligned width × strip height × components; for example, 2 × 64 × 16 × 3
            // gives 6144 bytes.
            long  bufferBytes = (long)stripCount * (long)width * (long)stripHeight * (long)componentCount;
            long  tableBytes = 0L;
            int  blockBytes = 16;
            int  index;
            for (index = 0; index < frame.aswd().arym().Length; index++)
            {
                LayerBlendHeader  component = frame.aswd().arym()[index];
                // Rows and columns of each component's table come from its packed values times the
                // strip count and times frame.aswm(), respectively.
                int  blockRows = component.GetPackedLow() * stripCount;
                int  blockColumns = component.GetPackedHigh() * frame.aswm();
                tableBytes += blockRows * blockColumns * blockBytes;
            }
            // The pixel term spans from the first strip's rectangle to the bottom of the last
            // strip's rectangle, both computed by StripCalculator within the given area.
            Aspose.PSD.Rectangle  firstRectangle = StripCalculator.GetStripRectangle(firstStrip, lastStripIndex, frame.aswd().vxn(), area);
            Aspose.PSD.Rectangle  lastRectangle = StripCalculator.GetStripRectangle(lastStrip, lastStripIndex, frame.aswd().vxn(), area);
            Aspose.PSD.Rectangle  combined = new Aspose.PSD.Rectangle(firstRectangle.X, firstRectangle.Y, lastRectangle.Width, lastRectangle.Bottom - firstRectangle.Top);
            long  pixelBytes = (long)combined.Width * (long)combined.Height * componentCount;
            long  convertedBytes = 0L;
            if (this.needsConversion)
            {
                Aspose.PSD.PixelDataFormat  sourceFormat = this.decoder.GetRawSettings().PixelDataFormat;
                Aspose.PSD.PixelDataFormat  targetFormat = this.settings.PixelDataFormat;
                // For example, 1000 source bytes with 4 source channels and 3 target channels add
                // 750 bytes.
                convertedBytes = targetFormat.ChannelsCount * pixelBytes / sourceFormat.ChannelsCount;
            }
            result = bufferBytes + tableBytes + pixelBytes + convertedBytes;
            return result;
        }

        /// <summary>
        /// Required by the observer interface; this reader does nothing when a region is reported
        /// ready.
        /// </summary>
        public void  OnRegionReady(object  sender, int  index, Aspose.PSD.Rectangle  region)
        {
        }

        /// <summary>
        /// Decoder callback for each decoded tile: events from any sender that is not a
        /// JpegScanDecoder are ignored. Otherwise component data is expanded in place and then
        /// converted and delivered.
        /// </summary>
        public void  HandleTileEvent(object  sender, int  index)
        {
            JpegScanDecoder  source = sender as JpegScanDecoder;
            if (source == null)
            {
                return;
            }
            this.ExpandComponents(source.lgs());
            this.DeliverPixels(source.lgs());
        }

        /// <summary>
        /// Passes this reader and the options to EmbeddedResourceHost's rjh together with its
        /// resource stream.
        /// </summary>
        private void  ApplyLoadOptions(Aspose.PSD.LoadOptions  options)
        {
            object[]  arguments = new object[2];
            arguments[0] = this;
            arguments[1] = options;
            EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", arguments);
        }

        /// <summary>
        /// Replaces each component buffer with the result of its payload's ljt over the full
        /// decodeArea size, so DeliverPixels reads those results.
        /// </summary>
        private void  ExpandComponents(byte[][]  components)
        {
            FrameHeader2  frame = this.decoder.GetDescriptor();
            int  index;
            for (index = 0; index < frame.aswd().arym().Length; index++)
            {
                LayerBlendHeader  component = frame.aswd().arym()[index];
                components[index] = component.GetPayload().ljt(components[index], this.decodeArea.Width, this.decodeArea.Height);
            }
        }

        /// <summary>
        /// Converts the decoded planar data for targetArea and sends it on as a RawTileBuffer. The
        /// tile keeps image coordinates while the read uses coordinates relative to the buffer.
        /// </summary>
        private void  DeliverPixels(byte[][]  components)
        {
            Aspose.PSD.Rectangle  area = this.targetArea;
            // Shifts to buffer-relative coordinates; for example, target top 20 in a buffer
            // starting at row 16 is read from row 4.
            area.Offset(-this.decodeArea.X, -this.decodeArea.Y);
            byte[]  pixels = this.regionReader.ReadPlanarPixels(components, area);
            // Carries the converted bytes, the absolute target rectangle, the target channel count
            // and the caller's loader to the pixel pipeline.
            PartialRawDataReader.RawTileBuffer  tile = new PartialRawDataReader.RawTileBuffer(pixels, this.targetArea, this.settings.PixelDataFormat.ChannelsCount, this.loader);
            // Load options are cast to IProgressReporter; when none were given this passes null.
            PixelPipeline.gry(this.targetArea, tile, (IProgressReporter)this.loadOptions);
        }

        /// <summary>
        /// Chooses the pixel converter for the current batch and wraps it in a new
        /// PixelRegionReader. With no conversion channels are copied; YCCK and CMYK sources go
        /// through profile-based converters; any other source format uses the generic factory.
        /// </summary>
        public void  CreateDecoder()
        {
            Aspose.PSD.PixelDataFormat  targetFormat;
            Aspose.PSD.PixelDataFormat  sourceFormat;
            Aspose.PSD.Rectangle  area = this.targetArea;
            // Converter input is addressed relative to decodeArea, matching the offset
            // DeliverPixels applies.
            area.Offset(-this.decodeArea.X, -this.decodeArea.Y);
            sourceFormat = this.decoder.GetRawSettings().PixelDataFormat;
            targetFormat = this.settings.PixelDataFormat;
            PixelConverterBase  converter;
            if (this.needsConversion)
            {
                // YCCK uses the plain YccToRgbConverter or ClampHelper with source and target
                // profiles, depending on what the source holder reports through GetSource() and
                // tzr().
                if (sourceFormat.PixelFormat == Aspose.PSD.PixelFormat.Ycck)
                {
                    Aspose.PSD.StreamContainer  sourceProfile = null;
                    Aspose.PSD.StreamContainer  targetProfile = null;
                    bool  useProfiles = false;
                    // Each profile stream comes from the holder when it provides one and otherwise
                    // from an embedded default source.
                    if (this.sourceHolder.GetSource() == null || this.sourceHolder.tzr())
                    {
                        if (this.sourceHolder.tzr() == null || this.sourceHolder.tzr())
                        {
                            converter = new YccToRgbConverter();
                        }
                        else
                        {
                            System.IO.Stream  sourceStream = this.sourceHolder.GetSource() != null && !this.sourceHolder.tzr() ? this.sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream;
                            System.IO.Stream  targetStream = this.sourceHolder.tzr() != null && !this.sourceHolder.tzr() ? this.sourceHolder.tzr().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream;
                            sourceProfile = new Aspose.PSD.StreamContainer(sourceStream);
                            targetProfile = new Aspose.PSD.StreamContainer(targetStream);
                            converter = new ClampHelper();
                            useProfiles = true;
                        }
                    }
                    else
                    {
                        System.IO.Stream  sourceStream = this.sourceHolder.GetSource() != null && !this.sourceHolder.tzr() ? this.sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream;
                        System.IO.Stream  targetStream = this.sourceHolder.tzr() != null && !this.sourceHolder.tzr() ? this.sourceHolder.tzr().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream;
                        sourceProfile = new Aspose.PSD.StreamContainer(sourceStream);
                        targetProfile = new Aspose.PSD.StreamContainer(targetStream);
                        converter = new ClampHelper();
                        useProfiles = true;
                    }
                    try
                    {
                        // Source stride is decode width × source channels × vxl() / 8; for
                        // example, width 64, 3 channels and vxl() of 8 give 192 bytes. The target
                        // stride is area width × target channels.
                        converter.Initialize(this.decodeArea.Width, this.decodeArea.Height, this.decodeArea.Width * sourceFormat.ChannelsCount * this.decoder.GetDescriptor().aswd().vxl() / 8, (Aspose.PSD.IColorPalette)null, sourceFormat, area, (Aspose.PSD.IColorPalette)null, targetFormat, area.Width * targetFormat.ChannelsCount, Aspose.PSD.DitheringMethods.PaletteIgnore, (Aspose.PSD.IIndexedColorConverter)null, (Aspose.PSD.IColorConverter)null, 0, this.converterState);
                        if (useProfiles)
                        {
                            ((ClampHelper)converter).Initialize(sourceProfile, targetProfile, true, true);
                        }
                        // The region reader keeps the converter, target channel count, decode
                        // width and the shared buffer pool for later ReadPlanarPixels calls.
                        this.regionReader = new PixelRegionReader(converter, targetFormat.ChannelsCount, this.decodeArea.Width, this.bufferPool);
                    }
                    finally
                    {
                        // Profile containers are handed back to the stream cache even when
                        // initialisation throws; without profiles there is nothing to release.
                        StreamCache  streamCache = (StreamCache)StreamCache.GetInstance();
                        if (useProfiles)
                        {
                            streamCache.ReleaseContainer(sourceProfile);
                            streamCache.ReleaseContainer(targetProfile);
                        }
                    }
                }
                else if (sourceFormat.PixelFormat == Aspose.PSD.PixelFormat.Cmyk)
                {
                    // CMYK always uses profiles, taken from the holder or from embedded defaults,
                    // and both containers are released in the finally block.
                    System.IO.Stream  sourceStream = this.sourceHolder.GetSource() != null && !this.sourceHolder.tzr() ? this.sourceHolder.GetSource().Stream : EmbeddedResourceSources.CreateStreamSource().Stream;
                    System.IO.Stream  targetStream = this.sourceHolder.tzr() != null && !this.sourceHolder.tzr() ? this.sourceHolder.tzr().Stream : EmbeddedResourceSources.CreateAltStreamSource().Stream;
                    Aspose.PSD.StreamContainer  sourceProfile = new Aspose.PSD.StreamContainer(sourceStream);
                    Aspose.PSD.StreamContainer  targetProfile = new Aspose.PSD.StreamContainer(targetStream);
                    try
                    {
                        CmykToRgbConverter  cmykConverter = new CmykToRgbConverter();
                        cmykConverter.Initialize(this.decodeArea.Width, this.decodeArea.Height, this.decodeArea.Width * sourceFormat.ChannelsCount * this.decoder.GetDescriptor().aswd().vxl() / 8, (Aspose.PSD.IColorPalette)null, sourceFormat, area, (Aspose.PSD.IColorPalette)null, targetFormat, area.Width * targetFormat.ChannelsCount, Aspose.PSD.DitheringMethods.PaletteIgnore, (Aspose.PSD.IIndexedColorConverter)null, (Aspose.PSD.IColorConverter)null, 0, this.converterState);
                        cmykConverter.Initialize(sourceProfile, targetProfile, true, true);
                        this.regionReader = new PixelRegionReader(cmykConverter, targetFormat.ChannelsCount, this.decodeArea.Width, this.bufferPool);
                    }
                    finally
                    {
                        StreamCache  streamCache = (StreamCache)StreamCache.GetInstance();
                        streamCache.ReleaseContainer(sourceProfile);
                        streamCache.ReleaseContainer(targetProfile);
                    }
                }
                else
                {
                    // Other format pairs go through the generic factory, which, unlike the profile
                    // paths, receives the settings' colour palette.
                    converter = PixelConverterFactory.ConvertPixels(this.decodeArea.Width, this.decodeArea.Height, this.decodeArea.Width * sourceFormat.ChannelsCount * this.decoder.GetDescriptor().aswd().vxl() / 8, (Aspose.PSD.IColorPalette)null, sourceFormat, area, this.settings.ColorPalette, targetFormat, area.Width * targetFormat.ChannelsCount, Aspose.PSD.DitheringMethods.PaletteIgnore, (Aspose.PSD.IIndexedColorConverter)null, (Aspose.PSD.IColorConverter)null, 0, this.converterState);
                    this.regionReader = new PixelRegionReader(converter, targetFormat.ChannelsCount, this.decodeArea.Width, this.bufferPool);
                    return;
                }
            }
            else
            {
                // Same pixel format on both sides, so a channel copier only moves samples into the
                // target layout.
                PixelConverterBase  copier = new ChannelCopier();
                copier.Initialize(this.decodeArea.Width, this.decodeArea.Height, this.decodeArea.Width * sourceFormat.ChannelsCount * this.decoder.GetDescriptor().aswd().vxl() / 8, (Aspose.PSD.IColorPalette)null, sourceFormat, area, (Aspose.PSD.IColorPalette)null, targetFormat, area.Width * targetFormat.ChannelsCount, Aspose.PSD.DitheringMethods.PaletteIgnore, (Aspose.PSD.IIndexedColorConverter)null, (Aspose.PSD.IColorConverter)null, 0, this.converterState);
                this.regionReader = new PixelRegionReader(copier, targetFormat.ChannelsCount, this.decodeArea.Width, this.bufferPool);
            }
        }

        /// <summary>
        /// Makes sure every frame component has a buffer of at least width × strip height × strip
        /// count bytes, and resets each component's running total to 0 before a batch is decoded.
        /// </summary>
        private void  EnsureComponentBuffers(int  stripCount, int  width, int  stripHeight)
        {
            FrameHeader2  frame = this.decoder.GetDescriptor();
            // The first call creates a 10-slot lookup array; later batches reuse it.
            if (this.decoder.lgs() == null)
            {
                this.decoder.SetComponentLookup(new byte[10][]);
            }
            int  size = width * stripHeight * stripCount;
            int  index;
            for (index = 0; index < frame.aswd().arym().Length; index++)
            {
                byte[]  buffer = this.decoder.lgs()[index];
                // Buffers big enough from an earlier batch are reused, so after halving the larger
                // arrays stay in place; only missing or too-small ones are replaced.
                if (buffer == null || buffer.Length < size)
                {
                    this.decoder.lgs()[index] = new byte[size];
                }
                frame.aswd().arym()[index].SetTotal(0);
            }
        }

        internal sealed partial class RawTileBuffer : IRegionSetter
        {
            /// <summary>
            /// Converted bytes for one tile; region, channel count and loader describe where those
            /// bytes belong.
            /// </summary>
            private readonly byte[]  pixels;

            private readonly Aspose.PSD.Rectangle  region;

            private readonly int  channelCount;

            private readonly Aspose.PSD.IPartialRawDataLoader  loader;

            public RawTileBuffer(byte[]  pixels, Aspose.PSD.Rectangle  region, int  channelCount, Aspose.PSD.IPartialRawDataLoader  loader)
            {
                this.pixels = pixels;
                this.region = region;
                this.channelCount = channelCount;
                this.loader = loader;
            }
        }
    }
    /// <summary>
    /// Immutable pair used as a dictionary key, with value equality on both components.
    /// </summary>
    internal readonly struct TypePairKey<T0, T1> : System.IEquatable<TypePairKey<T0, T1>>
    {
        public readonly T0  First;

        public readonly T1  Second;

        public TypePairKey(T0  first, T1  second)
        {
            this.First = first;
            this.Second = second;
            return;
        }

        /// <summary>
        /// XOR of both hashes, with null counted as 0; when both types match, a pair and its
        /// swapped form share a hash code but are still unequal.
        /// </summary>
        public override int  GetHashCode()
        {
            T0  first = this.First;
            int  hash = first != null ? first.GetHashCode() : 0;
            T1  second = this.Second;
            return hash ^ (second != null ? second.GetHashCode() : 0);
        }

        public override bool  Equals(object  obj)
        {
            TypePairKey<T0, T1>  other;
            if (obj is TypePairKey<T0, T1>)
            {
                other = (TypePairKey<T0, T1>)obj;
            }
            else
            {
                return false;
            }
            return this.Equals(other);
        }

        /// <summary>
        /// Compares each component with object.Equals, so two nulls are equal and a null is never
        /// equal to a non-null value.
        /// </summary>
        public bool  Equals(TypePairKey<T0, T1>  other)
        {
            return object.Equals(this.First, other.First) && object.Equals(this.Second, other.Second);
        }
    }
    /// <summary>
    /// Builds a decoder from a parsed text node according to the kind reported by one named child.
    /// </summary>
    internal static class DecoderFactory2
    {
        /// <summary>
        /// The source must be a GlyphTable, whose wur() supplies the children, or a NamedChildren
        /// itself; anything else throws AiParseException.
        /// </summary>
        internal static LayerSourceBinding  CreateDecoder(TextBase  source, ResourceRegistry  resources)
        {
            GlyphTable  glyphTable = source as GlyphTable;
            NamedChildren  children;
            if (glyphTable != null)
            {
                children = glyphTable.wur();
            }
            else
            {
                children = source as NamedChildren;
                if (children == null)
                {
                    throw new AiParseException(StringTable.DecodeString(2109502009));
                }
            }
            // Without the named child, or when it is not a ColorSpaceType2, the method returns
            // null.
            if (children.ContainsName(StringTable.DecodeString(2109502074)))
            {
                ColorSpaceType2  colorSpace = children.GetChild(StringTable.DecodeString(2109502074)) as ColorSpaceType2;
                if (colorSpace != null)
                {
                    // Kinds 1, 7, 2 and 3 map to PointWarp, ayo, vo and CurveAdjustment; any other
                    // kind returns null.
                    adl  kind = (adl)colorSpace.oog();
                    if (kind == (adl)1)
                    {
                        return new PointWarp(children, resources);
                    }
                    if (kind == (adl)7)
                    {
                        // Only this constructor receives glyphTable, which is null when the source
                        // was a plain NamedChildren.
                        return new ayo(children, resources, glyphTable);
                    }
                    if (kind == (adl)2)
                    {
                        return new vo(children, resources);
                    }
                    if (kind == (adl)3)
                    {
                        return new CurveAdjustment(children, resources);
                    }
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Converts 16-bit big-endian grey samples into opaque grey ARGB pixels.
    /// </summary>
    internal sealed class Gray16RowConverter : IRasterBlockWriter
    {
        public Gray16RowConverter()
        {
        }

        /// <summary>
        /// Reads count samples starting at dataOffset, two bytes each, and writes them from
        /// pixelIndex onward.
        /// </summary>
        public void  RenderBlock(int  line, int[]  pixels, long  pixelIndex, long  count, ChunkedByteArray  data, long  dataOffset, long  dataLength)
        {
            long  offset = dataOffset;
            for (long  index = 0; index < count; index++)
            {
                ushort  sample = BigEndianConverter.ReadUInt16(data, offset);
                // Divides by 257 and rounds, mapping 0–65535 to 0–255; for example, 32896 becomes
                // 128 and 65535 becomes 255.
                byte  gray = (byte)(sample / 257d + 0.5);
                // Sets the top byte to 0xFF and copies the grey value into each of the three lower
                // bytes.
                pixels[pixelIndex++] = -16777216 | gray << 16 | gray << 8 | gray;
                offset += 2L;
            }
        }
    }
    /// <summary>
    /// Stores incoming pixel rectangles mirrored left to right into an in-memory buffer or, when
    /// none exists, into a backing stream.
    /// </summary>
    internal sealed class FlippedRowProcessor : Argb32PixelLoader
    {
        public FlippedRowProcessor(int  width, int  height) : base(new Aspose.PSD.Size(width, height))
        {
        }

        /// <summary>
        /// Places each pixel of the rectangle at its horizontally mirrored column in the same row;
        /// rows keep their order.
        /// </summary>
        public override void  Process(Aspose.PSD.Rectangle  pixelsRectangle, int[]  pixels, Aspose.PSD.Point  start, Aspose.PSD.Point  end)
        {
            int  imageWidth = this.GetSize().Width;
            int  pixelIndex;
            int  row;
            int  column;
            int  streamRow;
            int  streamColumn;
            int  width = pixelsRectangle.Width;
            int  height = pixelsRectangle.Height;
            pixelIndex = 0;
            int  top = pixelsRectangle.Top;
            int  left = pixelsRectangle.Left;
            System.Collections.Generic.IList<int>  buffer = this.GetPixelBuffer();
            // When an in-memory buffer exists it is filled directly and the stream path is
            // skipped.
            if (buffer != null)
            {
                for (row = 0; row < height; row++)
                {
                    for (column = 0; column < width; column++)
                    {
                        // Mirrors the absolute column; for example, image width 10, left 2 and
                        // column 0 give column 7.
                        int  flippedColumn = imageWidth - (column + left) - 1;
                        int  rowOffset = (row + top) * imageWidth;
                        buffer[flippedColumn + rowOffset] = pixels[pixelIndex++];
                    }
                }
                return;
            }
            // Stream path: one seek and one 4-byte write per pixel.
            for (streamRow = 0; streamRow < height; streamRow++)
            {
                for (streamColumn = 0; streamColumn < width; streamColumn++)
                {
                    int  flippedColumn = imageWidth - (streamColumn + left) - 1;
                    int  rowOffset = (streamRow + top) * imageWidth;
                    // Byte offset of the mirrored pixel, at 4 bytes per ARGB pixel.
                    int  bytePosition = (flippedColumn + rowOffset) * 4;
                    this.GetBackingStream().Seek(bytePosition, Aspose.PSD.SeekOrigin.Begin);
                    // BitConverter.GetBytes writes the int in the platform's byte order.
                    this.GetBackingStream().Write(System.BitConverter.GetBytes(pixels[pixelIndex++]), 0, 4);
                }
            }
        }
    }
