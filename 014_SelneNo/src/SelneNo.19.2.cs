/*
 * Collects unrelated internal helpers. The JPEG 2000 loader reads the codestream through a
 * buffered wrapper over the source stream, then rewinds that same stream and, for JP2 input, walks
 * its boxes to pick up an XMP packet and color-spec bytes before it builds the image and hands it
 * to the pixel reader. Several CSS property classes map keyword strings to shared value constants
 * and name a default, and PaddingAccessor reads four padding values from computed styles. The rest
 * are standalone utilities: a lock-guarded dictionary, path helpers that find a root folder by its
 * subfolders, lazily sized channel arrays, a name or pair filter, key-based equality, and a table
 * lookup used to test colors.
 */
using System;
using System.Collections.Generic;
using System.IO;

    /// <summary>
    /// Loads a JPEG 2000 image in two passes over one stream. The first pass reads the codestream
    /// header into a Jpeg2000Tile. The second pass, which runs only for the Jp2 codec, scans boxes
    /// for metadata and color-spec bytes. The inherited state from get_State() goes into the
    /// Jpeg2000Loader2 reader.
    /// </summary>
    internal sealed class Jpeg2000ImageLoader : StateHolder2, SelneNo.IImageLoader
    {
        #region language=c#

        public Jpeg2000ImageLoader()
        {
        }

        /// <summary>
        /// Public entry point of the loader interface. All the work is done in __Load.
        /// </summary>
        public SelneNo.Image Load(SelneNo.StreamContainer source, SelneNo.LoadOptions options)
        {
            return __Load(source, options);
        }

        /// <summary>
        /// The order matters. Detect the codec, read the codestream, rewind, scan the boxes, create
        /// the image, then apply options. Throws Jpeg2000CustomException when the codestream cannot
        /// be read. Option-driven settings are applied after Create, so Create never sees them.
        /// </summary>
        private SelneNo.Image __Load(SelneNo.StreamContainer source, SelneNo.LoadOptions options)
        {
            // Starts empty and is filled through the ref argument of ReadCodestream. The box scan
            // later adds raw data to it if none is present.
            Jpeg2000Tile imageInfo = new Jpeg2000Tile();

            // fix SourceStream position
            source.Seek(0, SelneNo.SeekOrigin.Begin);

            byte[] codeStr;
            SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec codec;
            // The bool result is not checked, so codec keeps whatever TryDetectCodec wrote into
            // it. Later, only an exact Jp2 value enables the box scan.
            Jpeg2000Loader2.TryDetectCodec(source.Stream, true, out codec);

            System.IO.Stream sourceStream = source.Stream;
            // Wraps the same underlying stream that the reader below also receives. Reads through
            // either one therefore move the shared position, which is why the source is rewound
            // before the box scan.
            BufferedStreamState imageDataStream = new BufferedStreamState(sourceStream, 1048576L);
            Jpeg2000Loader2 reader = new Jpeg2000Loader2(sourceStream, get_State(), options);

            // ReadCodestream reads within the bounds the reader reports and fills imageInfo. A
            // false result ends the load with an exception, so no image is built from a partial
            // header.
            if (!reader.GetReader().ReadCodestream(imageDataStream, reader.GetReader().GetImageBounds(), ref imageInfo))
            {
                throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(StringTable.GetString(1522706850));
            }

            // Created before the image exists. It receives the image through SetImage after
            // Create, and a Jpeg2000LoadOptions instance through SetLoadOptions, so both links are
            // set afterwards.
            Jpeg2000Loader pixelReader = new Jpeg2000Loader(imageInfo, imageDataStream, reader);

            // fix SourceStream position
            source.Seek(0, SelneNo.SeekOrigin.Begin);
            // Fetched again after the seek, so the loop below reads from the rewound stream.
            sourceStream = source.Stream;

            // Every parsed box is appended here in file order.
            System.Collections.Generic.List<ChunkedWriter> etypes = new System.Collections.Generic.List<ChunkedWriter>();
            // Stays null when the input is not Jp2 or has no XMP box. Create receives it either
            // way.
            SelneNo.Xmp.XmpPacketWrapper xmpPacket = null;
            if (codec == SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.Jp2)
            {
                // Runs until the position reaches the stream length. Each detected box advances
                // the position through Parse.
                while (sourceStream.Position < sourceStream.Length)
                {
                    // DetectFormat picks a box reader from the bytes at the current position. A
                    // null result skips to the next loop check without parsing.
                    Jpeg2000BoxReader type = StreamFormatDetector.DetectFormat(sourceStream);
                    if (type == null)
                        continue;

                    ChunkedWriter newType = type.Parse(sourceStream);

                    etypes.Add(newType);
                    // Each XMP block replaces xmpPacket, so when a file holds several XMP blocks
                    // the last one read is used.
                    XmpMetadataBlock exmlType = newType as XmpMetadataBlock;
                    if (exmlType != null)
                        xmpPacket = SelneNo.Xmp.XmpPacketWrapper.FromBytes(exmlType.GetPayload2());

                    // Color-spec bytes are copied into imageInfo only when imageInfo has no raw
                    // data yet and the box exposes a stream. With several such boxes, the first
                    // one wins.
                    Jpeg2000ColorSpec jp2Type = newType as Jpeg2000ColorSpec;
                    if (jp2Type != null)
                    {
                        Stream iccStrem = jp2Type.GetStream();
                        if (imageInfo.GetRawData() == null && iccStrem != null)
                        {
                            // The buffer is sized from the stream length. The same length is
                            // recorded as the data length cast to UInt32.
                            codeStr = new byte[iccStrem.Length];
                            iccStrem.Read(codeStr, 0, codeStr.Length);
                            imageInfo.SetRawData(codeStr);
                            imageInfo.SetDataLength((UInt32)codeStr.Length);
                        }
                    }
                }
            }

            // The image size comes from the reader's image bounds. The metadata, codec, reader and
            // pixel reader gathered above are all passed in.
            SelneNo.FileFormats.Jpeg2000.Jpeg2000Image image = SelneNo.FileFormats.Jpeg2000.Jpeg2000Image.Create(imageInfo, reader.GetReader().GetImageBounds().GetSize(), xmpPacket, codec, reader.GetReader(), pixelReader);
            pixelReader.SetImage(image);

            // Null options are allowed and skip both steps. UUIDs are applied only when non-null.
            // Pixel-reader options are applied only for the Jpeg2000LoadOptions subtype.
            if (options != null)
            {
                if (options.UUIDs != null)
                {
                    image.SetUUIDs(options.UUIDs);
                }
                if (options is SelneNo.ImageLoadOptions.Jpeg2000LoadOptions)
                {
                    pixelReader.SetLoadOptions((SelneNo.ImageLoadOptions.Jpeg2000LoadOptions)options);
                }
            }

            return image;
        }

        #endregion
    }

    /// <summary>
    /// Forward-only index cursor over a ByteSegmentBuffer. It starts before the first element, so
    /// MoveNext must be called before CurrentIndex gives a valid index.
    /// </summary>
    internal class SequenceCursor
    {
        protected ByteSegmentBuffer m_buffer;
        protected int m_position;

        public SequenceCursor(ByteSegmentBuffer buffer)
        {
            m_buffer = buffer;
            // Index -1 means "before the first element". The first successful MoveNext yields 0.
            m_position = -1;
        }

        /// <summary>
        /// Advances only while another element exists, reading the length on every call so that
        /// growth of the buffer is seen. With length 3 it yields 0, 1 and 2, then returns false and
        /// stays at 2. With length 0 the test is -1 &lt; -1, so it returns false at once.
        /// </summary>
        public bool MoveNext()
        {
            if (m_position < m_buffer.CurrentLength() - 1L)
            {
                m_position++;
                return true;
            }

            return false;
        }

        public int CurrentIndex()
        {
            return m_position;
        }

        public long Length()
        {
            return m_buffer.CurrentLength();
        }

        public ByteSegmentBuffer Source()
        {
            return m_buffer;
        }
    }

    /// <summary>
    /// Holds one RunLengthRegion as bounds plus an array of region pairs. The count and rectangle
    /// are read through the bounds, so SetBounds must be called before GetCount or GetRectangle, or
    /// they throw NullReferenceException.
    /// </summary>
    internal sealed class LayerCache
    {
        #region language=c#

        private RunLengthRegion m_bounds;
        /// <summary>
        /// Accessed only through the private GetPairs and SetPairs.
        /// </summary>
        private Pair<RunLengthRegion, RunLengthRegion>[] m_pairs;

        #endregion

        #region language=c#

        internal RunLengthRegion Bounds() => m_bounds;

        internal void SetBounds(RunLengthRegion value)
        {
            m_bounds = value;
        }

        private Pair<RunLengthRegion, RunLengthRegion>[] GetPairs()
        {
            return m_pairs;
        }

        private void SetPairs(Pair<RunLengthRegion, RunLengthRegion>[] value)
        {
            m_pairs = value;
        }

        /// <summary>
        /// Delegates to the bounds region, so the result follows any change in that region.
        /// </summary>
        internal int GetCount() => this.Bounds().GetCount();

        internal System.Drawing.Rectangle GetRectangle()
        {
            return Bounds().GetBounds();
        }

        #endregion

        /// <summary>
        /// Static delegate slots and a shared Instance, plus two instance methods that suit those
        /// delegate shapes: a pair test and a region combiner.
        /// </summary>
        [Serializable]
        private sealed class Selectors
        {
            public static Selector<Pair<RunLengthRegion, RunLengthRegion>, bool> PairFilter;
            public static Combiner<RunLengthRegion, Pair<RunLengthRegion, RunLengthRegion>, RunLengthRegion> PairSelector;
            public static readonly LayerCache.Selectors Instance = new LayerCache.Selectors();
            public Selectors()
            {
            }
            /// <summary>
            /// A pair counts as incomplete when either side is null, whichever side it is.
            /// </summary>
            internal bool IsIncomplete(Pair<RunLengthRegion, RunLengthRegion> r)
                => r.GetSecond() == null ||
                    r.GetFirst() == null;
            /// <summary>
            /// Folds only the first region of each pair into the accumulated region. The second
            /// element is ignored here.
            /// </summary>
            internal RunLengthRegion SelectCombined(RunLengthRegion r1, Pair<RunLengthRegion, RunLengthRegion> r2) => r1.Combine(r2.GetFirst());
        }
    }

    /// <summary>
    /// A document node carrying a title, an IStreamReader tree and its own ItemCollection2. The
    /// base class receives the scope, the container and the constant 3.
    /// </summary>
    internal sealed class Reference : EntityBase, IDocumentNode, IPacket
    {
        private string m_title;
        private IStreamReader m_tree;
        private ItemCollection2 m_metadata;
        #region language=c#

        public Reference(ExecutionScope2 scope, IPacket metaContainer) : base(scope, metaContainer, 3)
        {
            // Created once per instance. Both Metadata() and the explicit IDocumentNode.GetOwner
            // hand out this same collection.
            m_metadata = new ItemCollection2();
        }

        /// <summary>
        /// Formats the title into a string-table template. A null title is passed to string.Format
        /// as a null argument.
        /// </summary>
        public override string GetPayload()
        {
            return string.Format(StringTable.GetString(1522949030), GetTitle());
        }

        #endregion

        #region language=c#

        /// <summary>
        /// Returns the value set by SetLabel. It stays null until SetLabel is called.
        /// </summary>
        public string GetTitle() => m_title;

        internal void SetLabel(string value)
        {
            m_title = value;
        }

        /// <summary>
        /// Explicit interface member, so it is reached only through an IDocumentNode reference. It
        /// returns the metadata collection typed as IStringList.
        /// </summary>
        IStringList IDocumentNode.GetOwner()
        {
            return m_metadata;
        }

        public ItemCollection2 Metadata()
        {
            return m_metadata;
        }

        public IStreamReader GetTree()
        {
            return m_tree;
        }

        /// <summary>
        /// Sets the value GetTree returns. It is null until this is called.
        /// </summary>
        internal void SetOwner(IStreamReader value)
        {
            m_tree = value;
        }

        #endregion
    }

    /// <summary>
    /// CSS property descriptor with five keyword-to-value mappings and None as its default.
    /// </summary>
    internal sealed class TextTransformRule : PropertyBase
    {
        /// <summary>
        /// Static and filled once by the static constructor. Every instance returns this same
        /// dictionary from Mappings, so a change made through it is seen by all instances.
        /// </summary>
        private static NamedDictionary<ValueCodeBase> m_mappings;
        static TextTransformRule()
        {
            m_mappings = new NamedDictionary<ValueCodeBase>();
            m_mappings.Set(StringTable.GetString(1522938614), CssValues.CssValueSet.Capitalize);
            m_mappings.Set(StringTable.GetString(1522938577), CssValues.CssValueSet.Uppercase);
            m_mappings.Set(StringTable.GetString(1522938593), CssValues.CssValueSet.Lowercase);
            m_mappings.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
            m_mappings.Set(StringTable.GetString(1522941788), CssValues.CssValueSet.FullWidth);
        }

        public TextTransformRule()
        {
        }
        public override string DisplayName()
        {
            return StringTable.GetString(1522935246);
        }
        public override CssProperty2 Category()
        {
            return CssProperty2.TextTransform;
        }
        public override bool IsEnabled()
        {
            return true;
        }
        public override ValueCodeBase DefaultValue()
        {
            return CssValues.CssValueSet.None;
        }
        public override NamedDictionary<ValueCodeBase> Mappings()
        {
            return m_mappings;
        }
    }

    /// <summary>
    /// Wraps a Dictionary so that each operation runs under one HybridLock. Reads take the read
    /// lock and changes take the write lock. Each call is atomic on its own, but a sequence of
    /// calls such as ContainsKey then Add is not.
    /// </summary>
    internal sealed class ThreadSafeDictionary2<T0, T1> : System.Collections.Generic.IDictionary<T0, T1>
    {
        private readonly System.Collections.Generic.Dictionary<T0, T1> m_items;
        private readonly HybridLock m_lock;

        public ThreadSafeDictionary2()
        {
            m_items = new System.Collections.Generic.Dictionary<T0, T1>();
            m_lock = new HybridLock();
        }

        /// <summary>
        /// Count, Keys, Values and enumeration read the dictionary under the read lock; Keys, Values
        /// and the enumerator work on a copy, so a concurrent writer does not affect them.
        /// </summary>
        public int Count
        {
            get
            {
                m_lock.EnterRead();
                try
                {
                    return m_items.Count;
                }
                finally
                {
                    m_lock.ExitRead();
                }
            }
        }

        public bool IsReadOnly { get { return false; } }

        public System.Collections.Generic.ICollection<T0> Keys
        {
            get
            {
                m_lock.EnterRead();
                try
                {
                    return new System.Collections.Generic.List<T0>(m_items.Keys);
                }
                finally
                {
                    m_lock.ExitRead();
                }
            }
        }

        public System.Collections.Generic.ICollection<T1> Values
        {
            get
            {
                m_lock.EnterRead();
                try
                {
                    return new System.Collections.Generic.List<T1>(m_items.Values);
                }
                finally
                {
                    m_lock.ExitRead();
                }
            }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a missing key, as Dictionary does. The setter
        /// adds or overwrites, so unlike Add it never fails on an existing key.
        /// </summary>
        public T1 this[T0 key]
        {
            get
            {
                m_lock.EnterRead();
                try
                {
                    return m_items[key];
                }
                finally
                {
                    m_lock.ExitRead();
                }
            }
            set
            {
                m_lock.EnterWrite();
                try
                {
                    m_items[key] = value;
                }
                finally
                {
                    m_lock.ExitWrite();
                }
            }
        }

        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T0, T1>> GetEnumerator()
        {
            m_lock.EnterRead();
            try
            {
                // The list is copied while the lock is held. The returned enumerator walks that
                // copy after the lock is released.
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<T0, T1>>(m_items).GetEnumerator();
            }
            finally
            {
                m_lock.ExitRead();
            }
        }

        /// <summary>
        /// Implements <see cref="System.Collections.IEnumerable.GetEnumerator"/> method to satisfy requirements of the interface.
        /// </summary>
        /// <returns>An <see cref="System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        /// <remarks>Calls <see cref="GetEnumerator"/> method.</remarks>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Throws ArgumentException if the key already exists. The lock is released in finally even
        /// then.
        /// </summary>
        public void Add(System.Collections.Generic.KeyValuePair<T0, T1> item)
        {
            m_lock.EnterWrite();
            try
            {
                m_items.Add(item.Key, item.Value);
            }
            finally
            {
                m_lock.ExitWrite();
            }
        }

        public void Clear()
        {
            m_lock.EnterWrite();
            try
            {
                m_items.Clear();
            }
            finally
            {
                m_lock.ExitWrite();
            }
        }

        public bool Contains(System.Collections.Generic.KeyValuePair<T0, T1> item)
        {
            m_lock.EnterWrite();
            try
            {
                // Matches only when the key is present and the stored value equals item.Value by
                // object.Equals. Two null values compare equal.
                return m_items.ContainsKey(item.Key) && object.Equals(m_items[item.Key], item.Value);
            }
            finally
            {
                m_lock.ExitWrite();
            }
        }

        public void CopyTo(System.Collections.Generic.KeyValuePair<T0, T1>[] array, int arrayIndex)
        {
            m_lock.EnterRead();
            try
            {
                // Throws when the space after arrayIndex is smaller than Count. For example, an
                // array of length 5 with arrayIndex 3 and 3 items gives 2 < 3, so it throws before
                // anything is written.
                if (array.Length - arrayIndex < m_items.Count)
                {
                    throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522790110));
                }

                foreach (System.Collections.Generic.KeyValuePair<T0, T1> v in m_items)
                {
                    array[arrayIndex++] = v;
                }
            }
            finally
            {
                m_lock.ExitRead();
            }
        }

        public bool Remove(System.Collections.Generic.KeyValuePair<T0, T1> item)
        {
            m_lock.EnterWrite();
            try
            {
                // The check and the removal happen under one write lock, so no other writer can
                // change the value between them. A key whose value differs is left in place and
                // false is returned.
                if (!m_items.ContainsKey(item.Key) || !object.Equals(m_items[item.Key], item.Value))
                    return false;
                return m_items.Remove(item.Key);
            }
            finally
            {
                m_lock.ExitWrite();
            }
        }

        public bool ContainsKey(T0 key)
        {
            m_lock.EnterRead();
            try
            {
                return m_items.ContainsKey(key);
            }
            finally
            {
                m_lock.ExitRead();
            }
        }

        public void Add(T0 key, T1 value)
        {
            m_lock.EnterWrite();
            try
            {
                m_items.Add(key, value);
            }
            finally
            {
                m_lock.ExitWrite();
            }
        }

        public bool Remove(T0 key)
        {
            m_lock.EnterWrite();
            try
            {
                return m_items.Remove(key);
            }
            finally
            {
                m_lock.ExitWrite();
            }
        }

        public bool TryGetValue(T0 key, out T1 value)
        {
            m_lock.EnterRead();
            try
            {
                return m_items.TryGetValue(key, out value);
            }
            finally
            {
                m_lock.ExitRead();
            }
        }

        /// <summary>
        /// Takes no lock itself, because Add locks. A duplicate key makes Add throw
        /// ArgumentException, which becomes false. A null key also ends here, since
        /// ArgumentNullException derives from ArgumentException.
        /// </summary>
        public bool TryAdd(T0 key, T1 value)
        {
            try
            {
                Add(key, value);
                return true;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Builds file-system paths relative to a root folder. That root is found by walking up from
    /// the running assembly's directory until a folder holds all three marker subfolders.
    /// </summary>
    internal sealed class PathHelper
    {
        private static bool s_flag;

        public PathHelper()
        {
        }

        /// <summary>
        /// Turns the assembly CodeBase URI into a local path, takes its directory, and searches
        /// upward from there with FindProjectRoot. It throws DirectoryNotFoundException when no
        /// root is found.
        /// </summary>
        public static string GetAssemblyRelativePath(string filename)
        {
            var uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

            return Path.Combine(FindProjectRoot(System.IO.Path.GetDirectoryName(uri.LocalPath)), filename);
        }

        /// <summary>
        /// Keeps the directory, drops the extension and appends a string-table suffix. For example,
        /// a file img.png in folder a becomes a/img plus that suffix.
        /// </summary>
        public static string GetSiblingPath(string path)
        {
            System.IO.FileInfo fileInfo = new FileInfo(path);
            string directory = fileInfo.Directory.FullName;
            string fileName = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);

            return System.IO.Path.Combine(directory, fileName + StringTable.GetString(1522535887));
        }

        /// <summary>
        /// Prefixes the same string-table folder as ResolveConfigPath, then resolves the result
        /// against the project root.
        /// </summary>
        public static string ResolveResourcePath(string filePath)
        {
            filePath = System.IO.Path.Combine(StringTable.GetString(1522535856), filePath);

            return GetAssemblyRelativePath(filePath);
        }

        public static string ResolveConfigPath(string filePath)
        {
            filePath = System.IO.Path.Combine(StringTable.GetString(1522535856), filePath);

            return GetAssemblyRelativePath(filePath);
        }

        public static string CombineWithParts(string path, string[] extCollection)
        {
            return System.IO.Path.Combine(path, CombinePaths(extCollection));
        }
        /// <summary>
        /// The first element is taken as given. Later null or empty elements are skipped, so {"a",
        /// "", "b"} gives "a" combined with "b". Path.Combine discards what came before when a
        /// later element is rooted. A null or empty array yields an empty string, and
        /// CombineWithParts then returns its path unchanged.
        /// </summary>
        public static string CombinePaths(string[] extCollection)
        {
            if (extCollection == null || extCollection.Length == 0)
                return string.Empty;

            string dest = extCollection[0];
            for (int i = 1; i < extCollection.Length; ++i)
            {
                if (!string.IsNullOrEmpty(extCollection[i]))
                    dest = System.IO.Path.Combine(dest, extCollection[i]);
            }
            return dest;
        }

        /// <summary>
        /// Checks each directory from the start path up to the filesystem root. Each direct
        /// subfolder whose name matches a marker name exactly (ordinal) adds one to the count, and
        /// the search stops when the count reaches 3.
        /// </summary>
        public static string FindProjectRoot(string path)
        {
            var solutionFolderNames = new string[]
            {
                   StringTable.GetString(1522946784),
                   StringTable.GetString(1522535856),
                   StringTable.GetString(1522535845)
            };
            var dir = new DirectoryInfo(path);

            while (dir != null)
            {
                var parent = dir.Parent;
                // Listing the subfolders of each visited directory can throw, for example on a
                // directory that cannot be read. Any such exception propagates to the caller.
                DirectoryInfo[] subfolders = dir.GetDirectories();
                int folderCount = 0;
                foreach (System.IO.DirectoryInfo subfolder in subfolders)
                {
                    if (Array.IndexOf(solutionFolderNames, subfolder.Name) > -1)
                        folderCount++;
                }
                if (folderCount == (solutionFolderNames.Length))
                    break;

                dir = parent;
            }

            // A null dir means the loop passed the filesystem root without a match.
            if (dir == null)
                throw new DirectoryNotFoundException(StringTable.GetString(1522535850));
            return dir.FullName;
        }
        public static string[] FindFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return System.IO.Directory.GetFiles(path, searchPattern, searchOption);
        }
        public static FileInfo[] FindFileInfos(DirectoryInfo path, string searchPattern, SearchOption searchOption)
        {
            return path.GetFiles(searchPattern, searchOption);
        }
        public static void EnableFlag()
        {
            s_flag = true;
        }
        public static void DisableFlag()
        {
            s_flag = false;
        }

        /// <summary>
        /// Builds the output folder from two string-table parts under the project root, then
        /// appends each extra part and creates the folder if it is missing. Only the file-name part
        /// of fileName is kept, so any directory in it is dropped. A null parts array throws when
        /// the foreach starts.
        /// </summary>
        public static string EnsureOutputFile(string fileName, string[] additionalPathParts)
        {
            string pathToResult = GetAssemblyRelativePath(CombinePaths(new[] { StringTable.GetString(1522535856), StringTable.GetString(1522928093) }));
            foreach (string part in additionalPathParts)
                pathToResult = System.IO.Path.Combine(pathToResult, part);

            if (!System.IO.Directory.Exists(pathToResult))
                System.IO.Directory.CreateDirectory(pathToResult);

            return System.IO.Path.Combine(pathToResult, System.IO.Path.GetFileName(fileName));
        }

        /// <summary>
        /// Uses the same folder rule as EnsureOutputFile but returns the folder itself.
        /// CreateDirectory also creates any missing intermediate folders.
        /// </summary>
        public static string EnsureOutputDirectory(string[] additionalPathParts)
        {
            string pathToResult = GetAssemblyRelativePath(CombinePaths(new[] { StringTable.GetString(1522535856), StringTable.GetString(1522928093) }));
            foreach (string part in additionalPathParts)
                pathToResult = System.IO.Path.Combine(pathToResult, part);

            if (!System.IO.Directory.Exists(pathToResult))
                System.IO.Directory.CreateDirectory(pathToResult);

            return pathToResult;
        }

        /// <summary>
        /// Resolves case-insensitive path to a file. Resulting path could be converted to valid one using <see cref="FileInfo"/> on case-sensitive systems for existing paths.
        /// </summary>
        /// <returns>Resolved path to the file. If a resulting path checks out as a valid file, the same path is returned.
        /// In case case-insensitive search doesn't yield any results, the original file is returned.</returns>
        public static string ResolveCaseInsensitivePath(string path)
        {
            // PlatformID values below Unix are the Windows-family ones. On those the path is
            // returned unchanged, and only other platforms get the directory scan.
            if (System.Environment.OSVersion.Platform < PlatformID.Unix)
                return path;

            if (File.Exists(path))
                return path;

            try
            {
                // Lists the files directly in the path's directory using a string-table search
                // pattern. Each full path is compared with the requested path, ignoring case.
                var files = Directory.GetFiles(Path.GetDirectoryName(path), StringTable.GetString(1522535538), SearchOption.TopDirectoryOnly);
                if (files.Length > 0)
                {
                    foreach (var file in files)
                    {
                        if (file.Equals(path, StringComparison.OrdinalIgnoreCase))
                            return file;
                    }
                }
            }
            catch (IOException)
            {
                // swallow exception
            }

            return path;
        }
    }

    /// <summary>
    /// An exception that carries a 16-bit code, read back through ErrorCode. The one-argument
    /// constructor leaves the base message at its default.
    /// </summary>
    internal sealed class CodedException : Exception
    {
        private ushort m_code;

        public CodedException(ushort id)
        {
            m_code = id;
        }

        public CodedException(ushort id, string message)
            : base(message)
        {
            m_code = id;
        }

        public ushort ErrorCode()
        {
            return m_code;
        }
    }

    /// <summary>
    /// Base for codecs that hold three curve arrays, a lookup table and a matrix, each created on
    /// first request. Array lengths come from firstSize and secondSize, which slot depends on
    /// isFirstPrimary.
    /// </summary>
    internal abstract class ChannelSetBase : BlockCodec
    {
        #region language=c#

        protected byte firstSize;

        protected byte secondSize;

        protected InvertibleCurve[] firstChannels;

        protected InvertibleCurve[] secondChannels;

        protected InvertibleCurve[] thirdChannels;

        private Lut primaryTable;

        private AffineMatrix2 curveData;

        /// <summary>
        /// Chooses which size each curve array takes. When true, the first array uses secondSize
        /// and the second and third use firstSize. When false, the sizes swap.
        /// </summary>
        protected bool isFirstPrimary = true;

        private ColorSpaceKind firstColorSpace = ColorSpaceKind.UnknownData;

        private ColorSpaceKind secondColorSpace = ColorSpaceKind.UnknownData;

        #endregion

        protected ChannelSetBase()
        {
        }

        #region language=c#

        public InvertibleCurve[] GetFirstChannels()
        {
            // Sized once, on the first call. With firstSize 3, secondSize 1 and isFirstPrimary
            // true, it gets length 1 and the second and third arrays get length 3. Changing the
            // sizes or the flag afterwards does not resize an array already created.
            return firstChannels ?? (firstChannels = new InvertibleCurve[(!isFirstPrimary ? firstSize : secondSize)]);
        }

        public Lut GetPrimaryTable(byte left, byte top)
        {
            // left and top take effect only on the first call. Later calls return the cached table
            // whatever arguments they pass.
            return primaryTable ?? (primaryTable = Lut.Create(firstSize, secondSize, left, top));
        }

        public InvertibleCurve[] GetSecondChannels()
        {
            return secondChannels ?? (secondChannels = new InvertibleCurve[(isFirstPrimary ? firstSize : secondSize)]);
        }

        /// <summary>
        /// Same caching rule: only the data from the first call is used to build the matrix.
        /// </summary>
        public AffineMatrix2 GetCurveData(float[] data)
        {
            return curveData ?? (curveData = new AffineMatrix2(data));
        }
        #endregion

        #region language=c#

        public InvertibleCurve[] GetThirdChannels()
        {
            return thirdChannels ?? (thirdChannels = new InvertibleCurve[(isFirstPrimary ? firstSize : secondSize)]);
        }

        public virtual void SetUnknownData(ColorSpaceKind mapMode, ColorSpaceKind pageUnit)
        {
            firstColorSpace = mapMode;
            secondColorSpace = pageUnit;
        }

        public bool IsFirstPrimary()
        {
            return isFirstPrimary;
        }

        public byte GetFirstSize()
        {
            return firstSize;
        }

        public byte GetSecondSize()
        {
            return secondSize;
        }

        /// <summary>
        /// Unlike GetFirstChannels, this and the other plain accessors below never create anything.
        /// They return null until the matching Get method has run.
        /// </summary>
        public InvertibleCurve[] FirstChannels()
        {
            return firstChannels;
        }

        public InvertibleCurve[] SecondChannels()
        {
            return secondChannels;
        }

        public InvertibleCurve[] ThirdChannels()
        {
            return thirdChannels;
        }

        public Lut PrimaryTable()
        {
            return primaryTable;
        }

        public AffineMatrix2 CurveData()
        {
            return curveData;
        }

        /// <summary>
        /// Defaults to false. Subclasses override it to report extra data.
        /// </summary>
        public virtual bool HasExtraData()
        {
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Mutable holder with two untyped slots and an index.
    /// </summary>
    internal sealed class StateHolder5
    {
        public object first;

        public object second;

        public int index;

        #region language=c#

        public StateHolder5()
        {
        }
        #endregion
    }

    [LabelAttribute]
    internal sealed class EmptyMarker20
    {
        #region language=c#

        public EmptyMarker20()
        {
        }
        #endregion
    }

    /// <summary>
    /// CSS property descriptor with two keyword mappings and Normal as its default. The static
    /// dictionary is shared by all instances, as in TextTransformRule.
    /// </summary>
    internal sealed class OverflowWrapRule : FallbackResolverBase
    {
        private static NamedDictionary<ValueCodeBase> m_mappings;
        static OverflowWrapRule()
        {
            m_mappings = new NamedDictionary<ValueCodeBase>();
            m_mappings.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.Normal);
            m_mappings.Set(StringTable.GetString(1522939280), CssValues.CssValueSet.BreakWord);
        }

        public OverflowWrapRule()
        {
        }
        public override string DisplayName()
        {
            return StringTable.GetString(1522946956);
        }
        public override CssProperty2 Category()
        {
            return CssProperty2.OverflowWrap;
        }
        public override bool IsEnabled()
        {
            return true;
        }
        public override ValueCodeBase DefaultValue()
        {
            return CssValues.CssValueSet.Normal;
        }
        public override NamedDictionary<ValueCodeBase> Mappings()
        {
            return m_mappings;
        }
    }

    /// <summary>
    /// Matches config nodes either by name or by a (title, prefix) pair, depending on which
    /// constructor built it. Exactly one of m_names and m_pairs is non-null, and GetItemIndex
    /// branches on that.
    /// </summary>
    internal class ContainsFilter : IItemLookup
    {
        #region language=c#

        /// <summary>
        /// Set at construction. When true, every node matches without consulting the list.
        /// </summary>
        private readonly bool m_isNameMatched;
        private readonly bool m_isPairMatched;
        private readonly System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<string, string>> m_pairs;
        private readonly System.Collections.Generic.IList<string> m_names;

        public ContainsFilter(System.Collections.Generic.IEnumerable<string> identifiers, string identifier)
        {
            m_names = new System.Collections.Generic.List<string>(identifiers);
            m_pairs = null;

            m_isNameMatched = m_names.Contains(identifier);
        }

        public ContainsFilter(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> extendedIdentifiers, string extendedIdentifier)
        {
            m_names = null;
            m_pairs = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>(extendedIdentifiers);

            // Checks for a pair whose key and value are both extendedIdentifier. A pair with
            // different key and value never sets the flag here.
            m_isPairMatched = m_pairs.Contains(new System.Collections.Generic.KeyValuePair<string, string>(extendedIdentifier, extendedIdentifier));
        }

        /// <summary>
        /// Chains to the list constructor with an empty list, so its flag starts false. The name is
        /// then added and the flag is recomputed by direct string equality, which readonly allows
        /// inside a constructor body.
        /// </summary>
        public ContainsFilter(string identifier, string availableIdentifier)
            : this(new System.Collections.Generic.List<string>(), availableIdentifier)
        {
            m_names.Add(identifier);

            m_isNameMatched = identifier == availableIdentifier;
        }

        public ContainsFilter(string extendedIdentifier, string extendedValue, string availableExtendedIdentifier)
            : this(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>(), availableExtendedIdentifier)
        {
            m_pairs.Add(new System.Collections.Generic.KeyValuePair<string, string>(extendedIdentifier, extendedValue));

            // True only when the key and the value both equal the available identifier.
            m_isPairMatched = extendedValue == availableExtendedIdentifier && extendedIdentifier == availableExtendedIdentifier;
        }

        #endregion

        #region language=c#

        /// <summary>
        /// Returns 1 for a match and 3 otherwise. In pair mode the node's GetTitle and GetPrefix
        /// form the pair, and List.Contains compares pairs field by field, so strings compare by
        /// value.
        /// </summary>
        public virtual short GetItemIndex(IConfigNode node)
        {
            if (m_names != null)
            {
                if (m_isNameMatched || m_names.Contains(node.GetName()))
                {
                    return 1;
                }
            }
            else
            {
                System.Collections.Generic.KeyValuePair<string, string> extendedIdentifier = new System.Collections.Generic.KeyValuePair<string, string>(node.GetTitle(), node.GetPrefix());

                if (m_isPairMatched || m_pairs.Contains(extendedIdentifier))
                {
                    return 1;
                }
            }

            return 3;
        }
        #endregion
    }

    /// <summary>
    /// Base for values whose equality comes from an optional numeric key or label key. Subclasses
    /// must supply ToString and GetHashCode and may override GetKey and GetAlternateKey. With both
    /// keys left at null, Equals returns false for every argument.
    /// </summary>
    internal abstract class ValueObjectBase
    {
        #region language=c#

        public abstract override string ToString();

        public abstract override int GetHashCode();

        internal ValueObjectBase()
        {
        }
        #endregion

        #region language=c#

        /// <summary>
        /// A null left operand equals only a null right operand. Otherwise the result is whatever
        /// the left operand's Equals returns.
        /// </summary>
        public static bool operator ==(ValueObjectBase objectA, object objectB)
        {
            if ((object)objectA != null)
                return objectA.Equals(objectB);
            if ((object)objectB == null)
                return true;
            return false;
        }
        #endregion

        #region language=c#

        /// <summary>
        /// Mirrors operator ==, so a != b is always the negation of a == b.
        /// </summary>
        public static bool operator !=(ValueObjectBase objectA, object objectB)
        {
            if ((object)objectA != null)
                return !objectA.Equals(objectB);
            if ((object)objectB == null)
                return false;
            return true;
        }
        #endregion

        #region language=c#

        /// <summary>
        /// Compares obj itself, not obj's keys. If obj is a UIntValue and this key is non-null, the
        /// result is decided by comparing GetValue with ==, and labels are not tried. Otherwise it
        /// is true only when obj is a Label whose text matches the alternate key's text.
        /// </summary>
        public override bool Equals(object obj)
        {
            UIntValue key = GetKey();
            UIntValue other = obj as UIntValue;
            if ((object)other != null && (object)key != null)
            {
                return key.GetValue() == other.GetValue();
            }

            Label label = GetAlternateKey();
            Label otherLabel = obj as Label;

            return (object)label != null && (object)otherLabel != null && label.GetText() == otherLabel.GetText();
        }
        #endregion


        public virtual UIntValue GetKey() => null;

        public virtual Label GetAlternateKey() => null;
    }

    /// <summary>
    /// Border shorthand writer. It detaches the component's operand chain once and passes that same
    /// child list to four calls of the inherited CollectBorderRules, one for each string-table
    /// name, in fixed order.
    /// </summary>
    internal sealed class BorderRule : ParameterWriterBase
    {
        #region Constructors

        public BorderRule()
        {
        }

        #endregion

        #region Properties

        public override string GetName()
        {
            return StringTable.GetString(1522936976);
        }

        public override CssProperty2 GetBreakKind()
        {
            return CssProperty2.Border;
        }

        public override bool IsInherited()
        {
            return false;
        }

        #endregion

        #region Methods

        public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree component, bool f_setEmptyIfMissing)
        {
            System.Collections.Generic.IList<INodeTree> children = OperandBase.DetachChain(component);

            CollectBorderRules(writer, StringTable.GetString(1522937654), children, f_setEmptyIfMissing);
            CollectBorderRules(writer, StringTable.GetString(1522937633), children, f_setEmptyIfMissing);
            CollectBorderRules(writer, StringTable.GetString(1522937618), children, f_setEmptyIfMissing);
            CollectBorderRules(writer, StringTable.GetString(1522937614), children, f_setEmptyIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Tests colors against a table of limits indexed by hue in 10-degree steps and by b in 5-unit
    /// steps. It uses bilinear interpolation between neighboring entries. A caller-supplied
    /// predicate replaces the table test when one is set.
    /// </summary>
    internal sealed class GamutLookupMapper : IDashPattern
    {
        #region language=c#

        /// <summary>
        /// Required. The constructor throws ArgumentNullException for null, so it is never null
        /// afterwards.
        /// </summary>
        private readonly IVertexFilter m_source;
        #endregion
        #region language=c#

        /// <summary>
        /// Shared between SetPattern and IsValid. Whatever was set last decides the test, including
        /// for calls made later outside SetPattern.
        /// </summary>
        private Predicate2 m_callback;

        /// <summary>
        /// 37 rows of 21 entries. The row index is hue divided by 10, and the column index comes
        /// from b. The last row has the same values as the first, so interpolation stays continuous
        /// across 360 degrees.
        /// </summary>
        private readonly float[][] m_gamutTable = new float[][]
        {
            new float[] {0, 11, 26, 39, 52, 64, 74, 83, 91, 92, 91, 87, 82, 75, 67, 57, 47, 37, 25, 13, 0},
            new float[] {0, 10, 24, 38, 50, 62, 73, 82, 90, 92, 91, 87, 82, 75, 67, 58, 48, 37, 26, 13, 0},
            new float[] {0, 10, 23, 37, 50, 62, 73, 84, 93, 94, 94, 90, 85, 78, 70, 60, 50, 39, 27, 14, 0},
            new float[] {0, 9, 22, 35, 48, 61, 74, 86, 98, 100, 101, 96, 90, 83, 75, 65, 54, 42, 30, 15, 0},
            new float[] {0, 8, 21, 34, 47, 60, 73, 83, 93, 97, 101, 99, 97, 90, 83, 73, 61, 47, 34, 17, 0},
            new float[] {0, 8, 20, 32, 43, 55, 66, 77, 88, 95, 99, 101, 100, 98, 92, 85, 72, 56, 40, 20, 0},
            new float[] {0, 7, 17, 27, 37, 47, 57, 67, 76, 84, 91, 96, 100, 102, 103, 98, 90, 72, 51, 26, 0},
            new float[] {0, 6, 16, 25, 34, 43, 52, 60, 68, 76, 83, 90, 96, 100, 104, 107, 109, 100, 74, 37, 0},
            new float[] {0, 6, 15, 23, 32, 40, 48, 57, 64, 71, 78, 85, 91, 97, 103, 107, 110, 113, 110, 70, 0},
            new float[] {0, 6, 14, 22, 30, 39, 47, 55, 62, 68, 75, 82, 88, 95, 101, 106, 112, 117, 120, 123, 0},
            new float[] {0, 6, 14, 22, 30, 38, 46, 54, 61, 68, 74, 81, 88, 94, 100, 106, 109, 112, 112, 92, 0},
            new float[] {0, 6, 14, 22, 31, 39, 47, 55, 63, 69, 76, 83, 89, 96, 100, 103, 106, 107, 102, 75, 0},
            new float[] {0, 6, 15, 24, 32, 41, 49, 58, 66, 73, 80, 87, 93, 98, 101, 102, 99, 91, 73, 50, 0},
            new float[] {0, 6, 16, 25, 35, 44, 54, 63, 72, 80, 87, 93, 97, 101, 99, 94, 86, 73, 56, 34, 0},
            new float[] {0, 7, 18, 28, 38, 48, 57, 67, 77, 86, 95, 98, 101, 97, 93, 85, 75, 61, 44, 26, 0},
            new float[] {0, 7, 19, 30, 40, 51, 62, 72, 83, 92, 97, 99, 96, 91, 85, 76, 66, 52, 37, 22, 0},
            new float[] {0, 7, 20, 32, 44, 56, 68, 80, 92, 96, 99, 97, 92, 87, 79, 70, 59, 46, 33, 19, 0},
            new float[] {0, 8, 20, 32, 43, 53, 64, 75, 85, 91, 96, 93, 89, 82, 75, 65, 55, 42, 30, 17, 0},
            new float[] {0, 8, 20, 31, 41, 52, 62, 72, 81, 87, 92, 90, 86, 79, 71, 61, 52, 40, 28, 15, 0},
            new float[] {0, 8, 20, 30, 40, 50, 60, 68, 76, 82, 87, 85, 82, 76, 69, 60, 50, 39, 27, 14, 0},
            new float[] {0, 8, 20, 30, 38, 47, 56, 63, 70, 76, 82, 81, 77, 72, 66, 58, 49, 38, 27, 14, 0},
            new float[] {0, 8, 20, 29, 37, 46, 53, 60, 66, 73, 79, 80, 75, 70, 64, 57, 49, 38, 27, 14, 0},
            new float[] {0, 8, 20, 29, 37, 45, 52, 59, 65, 71, 76, 75, 72, 68, 63, 56, 48, 38, 27, 14, 0},
            new float[] {0, 9, 20, 29, 38, 46, 53, 59, 65, 70, 75, 73, 71, 66, 61, 54, 46, 36, 26, 13, 0},
            new float[] {0, 10, 22, 31, 40, 48, 55, 61, 67, 71, 74, 70, 66, 61, 56, 49, 41, 32, 23, 12, 0},
            new float[] {0, 11, 24, 34, 43, 51, 59, 65, 70, 73, 71, 68, 63, 58, 52, 45, 38, 30, 21, 11, 0},
            new float[] {0, 14, 27, 38, 48, 57, 64, 69, 73, 73, 70, 66, 61, 56, 50, 43, 35, 28, 20, 10, 0},
            new float[] {0, 17, 32, 45, 55, 65, 70, 75, 75, 73, 70, 66, 61, 55, 49, 42, 34, 27, 19, 10, 0},
            new float[] {0, 21, 42, 55, 68, 75, 81, 80, 79, 76, 72, 67, 61, 55, 49, 41, 34, 26, 18, 9, 0},
            new float[] {0, 26, 52, 68, 83, 86, 89, 87, 84, 80, 75, 69, 63, 57, 50, 42, 35, 27, 18, 10, 0},
            new float[] {0, 25, 69, 82, 95, 94, 93, 91, 88, 85, 79, 73, 66, 59, 52, 44, 36, 28, 19, 10, 0},
            new float[] {0, 21, 51, 74, 91, 97, 100, 98, 95, 90, 84, 77, 70, 63, 55, 47, 39, 30, 20, 10, 0},
            new float[] {0, 18, 41, 62, 79, 91, 102, 101, 98, 95, 89, 83, 76, 68, 60, 51, 42, 32, 22, 11, 0},
            new float[] {0, 16, 35, 53, 71, 82, 91, 100, 104, 102, 98, 91, 84, 76, 67, 57, 47, 36, 24, 12, 0},
            new float[] {0, 14, 31, 46, 61, 73, 83, 92, 101, 103, 99, 95, 89, 80, 71, 61, 50, 38, 26, 13, 0},
            new float[] {0, 12, 28, 42, 55, 68, 77, 86, 94, 96, 93, 90, 85, 77, 68, 58, 48, 37, 25, 13, 0},
            new float[] { 0, 11, 26, 39, 52, 64, 74, 83, 91, 92, 91, 87, 82, 75, 67, 57, 47, 37, 25, 13, 0 }
        };

        /// <summary>
        /// 37 entries in 10-degree hue steps, read by Offset. The first and last entries are equal,
        /// so the wrap at 360 is continuous.
        /// </summary>
        private readonly float[] m_blackTable = new float[]
        {
            45, 45, 50, 50, 50, 55, 70, 80, 85, 95, 90, 85, 75, 65, 60, 55, 50, 50, 50, 50, 50, 55, 50, 50, 50, 45, 45, 40, 30, 30, 20, 30, 30, 40, 45, 45, 45
        };
        #endregion

        #region language=c#

        public GamutLookupMapper(IVertexFilter source)
        {
            m_source = source;
            if (m_source == null)
                throw new System.ArgumentNullException(StringTable.GetString(1522886168));
        }

        /// <summary>
        /// The callback is stored before Apply runs, because Apply is given IsValid, which reads
        /// m_callback. Passing null makes Apply use the table test instead.
        /// </summary>
        public void SetPattern(float[] cielab, Predicate2 cb)
        {
            m_callback = cb;
            if (m_source != null)
            {
                m_source.Apply(cielab, new Predicate2(this.IsValid), this);
            }
        }

        public bool IsValid(float[] cielab)
        {
            if (m_callback == null)
                return SlowGamut(cielab);
            else
                return m_callback(cielab);
        }

        /// <summary>
        /// Returns -1 when b is below 3.1373 or above 100. Otherwise the hue L is wrapped into [0,
        /// 360) and the table is interpolated. For example, L = -15 becomes 345, giving row 34 with
        /// ratio 0.5, and b = 12 gives column 2 with ratio 0.4. Rows 34 and 35 give 37 and 33.6,
        /// and the result is 35.3.
        /// </summary>
        public float Scale(float L, float b)
        {
            if (b < GetMiter() || b > GetDash())
                return -1;
            int hueIndex = 0;
            int blackIndex = 0;
            float hueRatio = 0;
            float blackRatio = 0;

            while (L < 0)
                L += 360;
            while (L >= 360)
                L -= 360;

            hueIndex = (int)(L / GetPhase());
            hueRatio = (float)((L - (hueIndex * GetPhase())) / GetPhase());

            // Below 5, column 0 covers the span from 3.1373 to 5. At exactly 100, column 19 with
            // ratio 1 selects the last column. Between those, the column is b/5 rounded down.
            if (b < GetWidth())
            {
                blackIndex = 0;
                blackRatio = (float)((b - GetMiter()) / (GetWidth() - GetMiter()));
            }
            else if (b >= GetDash())
            {
                blackIndex = 19;
                blackRatio = 1;
            }
            else
            {
                blackIndex = (int)((b - GetWidth()) / GetWidth()) + 1;
                blackRatio = (float)((b - (blackIndex * GetWidth())) / GetWidth());
            }

            double blackRatioInv = 1 - blackRatio;
            // The indices stay in range. A hue below 360 gives row 35 at most, so row+1 is at most
            // 36, and the column is at most 19, so column+1 is at most 20.
            double a = (m_gamutTable[hueIndex][blackIndex] * blackRatioInv) + (m_gamutTable[hueIndex][blackIndex + 1] * blackRatio);
            double c = (m_gamutTable[hueIndex + 1][blackIndex] * blackRatioInv) + (m_gamutTable[hueIndex + 1][blackIndex + 1] * blackRatio);
            return (float)((a * (1 - hueRatio)) + (c * hueRatio));
        }

        /// <summary>
        /// Linear interpolation over m_blackTable by hue alone, after the same wrapping into [0,
        /// 360). For example, L = 65 gives index 6 with ratio 0.5, so the result is 70 × 0.5 + 80 ×
        /// 0.5 = 75.
        /// </summary>
        public float Offset(float L)
        {
            while (L < 0)
                L += 360;
            while (L >= 360)
                L -= 360;

            int lowIndex = (int)(L / GetPhase());
            float ratio = (float)((L - (lowIndex * GetPhase())) / GetPhase());

            return (float)((m_blackTable[lowIndex] * (1 - ratio)) + (m_blackTable[lowIndex + 1] * ratio));
        }

        /// <summary>
        /// Works on a three-element copy, so the caller's array is left unchanged. The copy is
        /// converted in place. The test passes when element 1 does not exceed the threshold Scale
        /// returns for element 2 (hue) and element 0 (b). A -1 threshold always fails.
        /// </summary>
        private bool SlowGamut(float[] cielab)
        {
            float[] cielch = new float[3];
            System.Array.Copy(cielab, cielch, cielch.Length);
            LabPelviliaConverter.DenormalizeLab(cielch);
            LabPelviliaConverter.LabToLch(cielch, cielch);

            float threshold = Scale(cielch[2], cielch[0]);
            return (threshold >= 0 && cielch[1] <= threshold);
        }
        #endregion

        #region language=c#

        /// <summary>
        /// Hue step of the tables, used as the divisor in Scale and Offset.
        /// </summary>
        public float GetPhase() => 10;

        /// <summary>
        /// Column step for b in Scale. Columns above 0 start at multiples of this value.
        /// </summary>
        public float GetWidth() => 5;

        /// <summary>
        /// Lowest b that Scale accepts. It is also where column 0 begins.
        /// </summary>
        public float GetMiter() => 3.1373F;

        /// <summary>
        /// Highest b that Scale accepts. It maps to the last table column.
        /// </summary>
        public float GetDash() => 100;
        #endregion
    }

    /// <summary>
    /// Read-only view over computed styles that returns the four padding values. Instances are made
    /// only through Create, because the constructor is private.
    /// </summary>
    internal sealed class PaddingAccessor : StyleResolverBase
    {
        #region language=c#

        private PaddingAccessor(ComputedStyle styles)
            : base(styles)
        {
        }

        internal static PaddingAccessor Create(ComputedStyle styles)
        {
            return new PaddingAccessor(styles);
        }

        /// <summary>
        /// Each getter passes its own padding property id to the inherited GetFont, which returns
        /// the measure.
        /// </summary>
        public CssMeasure TopPadding() => GetFont(CssProperty2.PaddingTop);

        public CssMeasure RightPadding() => GetFont(CssProperty2.PaddingRight);

        public CssMeasure BottomPadding() => GetFont(CssProperty2.PaddingBottom);

        public CssMeasure LeftPadding() => GetFont(CssProperty2.PaddingLeft);
        #endregion
    }
