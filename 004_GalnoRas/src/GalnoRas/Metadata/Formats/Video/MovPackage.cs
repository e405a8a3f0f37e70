/*
 * Reads QuickTime .mov metadata from an atom tree and, when given, the stream the atoms came from.
 * The two-argument constructor stores the atoms, then reads the movie header for the creation
 * time, modification time and duration in seconds. It then reads user metadata by pairing key-list
 * entries with item-list values by a 1-based index, and ApplyMetadata copies recognised keys into
 * string properties kept in the base class value store. Both readers share dataStream, seek it
 * explicitly and leave it at its end. GetDescriptors lists the string properties as read-only
 * entries with tags.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents the .mov package.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class MovPackage : CustomPackage
    {
        /// <summary>
        /// Null when the atoms-only constructor is used; each reader checks for null and returns
        /// before seeking, so a package built without a stream has no header times, duration or
        /// user metadata.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Stream dataStream;

        /// <summary>
        /// Only stores the atoms; no stream is read, so every value-store entry except "Atoms"
        /// stays unset.
        /// </summary>
        internal MovPackage(MovAtom[] atoms) : base(MetadataType.Mov) { Guard.ThrowIfNull(atoms, "atoms"); this.SetValue("Atoms", atoms); }
        /// <summary>
        /// The stream may be null, since only atoms is guarded. Each reader sets Position itself
        /// before reading, so neither depends on where the other left the stream. An exception from
        /// either reader, such as a DateTime overflow, escapes the constructor.
        /// </summary>
        internal MovPackage(MovAtom[] atoms, Stream stream) : base(MetadataType.Mov)
        {
            Guard.ThrowIfNull(atoms, "atoms");
            this.SetValue("Atoms", atoms);
            this.dataStream = stream;
            this.ReadMovieHeader(atoms);
            this.ReadUserMetadata(atoms);
        }
        private void ReadMovieHeader(MovAtom[] atoms)
        {
            // Locate atoms on the root level
            var movieAtom = atoms.FirstOrDefault(PredicateCache.IsMovieAtom ?? (PredicateCache.IsMovieAtom = PredicateCache.Instance.MatchMovieAtom));
            // With no movie atom, or one without children, the method returns and the times and
            // duration stay unset.
            if (movieAtom == null || movieAtom.Atoms == null)
                return;
            // Locate atoms inside of movie atom
            var movieHeaderAtom = movieAtom.Atoms.FirstOrDefault(PredicateCache.IsMovieHeaderAtom ?? (PredicateCache.IsMovieHeaderAtom = PredicateCache.Instance.MatchMovieHeaderAtom));
            if (movieHeaderAtom == null)
                return;
            // Read creation time
            if (this.dataStream == null)
                return;
            // A new codec is built on each call; nothing is kept between the two readers.
            BinaryCodec reader = new BinaryCodec(new UTF8Encoding(), true);
            // The offset of the movie header's time infos
            this.dataStream.Position = movieHeaderAtom.Offset;
            // First four bytes means the size of the atom
            reader.ReadUInt32(this.dataStream, 4);
            // Then the atom type
            reader.ReadUInt32(this.dataStream, 4);
            // 1 byte version and 3 bytes flags
            byte[] version = reader.ReadBytes(this.dataStream, 1);
            reader.ReadBytes(this.dataStream, 3);
            // Version 1 means the two times and the duration are 8 bytes each, and any other
            // version byte is read as 4 bytes. With version 0 the layout after the flags is 4 + 4
            // + 4 + 4 bytes: creation, modification, time scale and duration.
            bool longFields = version[0] == 1;
            // Read time infos
            ulong creationTimeSec = longFields ? (ulong)reader.ReadInt64(this.dataStream, 8) : reader.ReadUInt32(this.dataStream, 4);
            // Zero seconds is treated as "not recorded" and stored as null rather than as the base
            // date.
            if (creationTimeSec == 0)
            {
                this.MovieCreationTime = null;
            }
            else
            {
                // The seconds are added to a fixed base date with DateTimeKind.Unspecified. For
                // example, 86400 gives the base date plus one day. A value beyond the DateTime
                // range makes FromSeconds or the addition throw.
                DateTime baseDate = new DateTime(1904, 1, 1);
                TimeSpan span = TimeSpan.FromSeconds(creationTimeSec);
                this.MovieCreationTime = (baseDate + span);
            }
            // Same rule as the creation time: zero becomes null, and anything else is the base
            // date plus that many seconds.
            ulong modificationTimeSec = longFields ? (ulong)reader.ReadInt64(this.dataStream, 8) : reader.ReadUInt32(this.dataStream, 4);
            if (modificationTimeSec == 0)
            {
                this.MovieModificationTime = null;
            }
            else
            {
                DateTime baseDate = new DateTime(1904, 1, 1);
                TimeSpan span = TimeSpan.FromSeconds(modificationTimeSec);
                this.MovieModificationTime = (baseDate + span);
            }

            // The time scale is units per second, and the duration is counted in those units.
            uint timeScale = reader.ReadUInt32(this.dataStream, 4);
            ulong duration = longFields ? (ulong)reader.ReadInt64(this.dataStream, 8) : reader.ReadUInt32(this.dataStream, 4);
            // Integer division truncates. A time scale of 600 with a duration of 72000 gives 120
            // seconds, and 601 units give 1. A zero time scale skips the duration, so it stays
            // unset.
            if (timeScale != 0)
                this.SetMovieDuration((uint)(duration / timeScale));
            // The stream is left at its end once the header is read.
            this.dataStream.Position = this.dataStream.Length;
        }

        /// <summary>
        /// Walks root user-data atom, then its metadata atom, then the key-list and item-list
        /// atoms. Any early return here discards everything read so far, because ApplyMetadata runs
        /// only after both loops finish.
        /// </summary>
        private void ReadUserMetadata(MovAtom[] atoms)
        {
            // Locate atoms on the root level
            var userDataAtom = atoms.FirstOrDefault(PredicateCache.IsUserDataAtom ?? (PredicateCache.IsUserDataAtom = PredicateCache.Instance.MatchUserDataAtom));
            if (userDataAtom == null || userDataAtom.Atoms == null)
                return;
            // The metadata atom is searched only among the user-data atom's direct children.
            var metadataAtom = userDataAtom.Atoms.FirstOrDefault(PredicateCache.IsMetadataAtom ?? (PredicateCache.IsMetadataAtom = PredicateCache.Instance.MatchMetadataAtom));
            if (metadataAtom == null || metadataAtom.Atoms == null)
                return;
            var keyListAtom = metadataAtom.Atoms.FirstOrDefault(PredicateCache.IsKeyListAtom ?? (PredicateCache.IsKeyListAtom = PredicateCache.Instance.MatchKeyListAtom));
            if (keyListAtom == null)
                return;
            if (this.dataStream == null)
                return;
            // As in ReadMovieHeader, a fresh codec is used for this read.
            BinaryCodec reader = new BinaryCodec(new UTF8Encoding(), true);
            // The offset of the key count
            this.dataStream.Position = keyListAtom.DataOffset + 4;
            uint handlerCount = reader.ReadUInt32(this.dataStream, 4);
            // Each key entry takes at least 8 bytes (size and namespace)
            if (handlerCount > (this.dataStream.Length - this.dataStream.Position) / 8)
                return;
            // Keys are numbered from 1 in file order; that number is what each item-list atom's
            // type encodes, and it is how values are matched to keys.
            Dictionary<int, Tuple<string, string>> keys = new Dictionary<int, Tuple<string, string>>();
            for (int i = 1; i <= handlerCount; i++)
            {
                uint keyLength = reader.ReadUInt32(this.dataStream, 4);
                // keyLength counts its own size field and the namespace, so anything under 8 is
                // malformed and abandons the whole read.
                if (keyLength < 8)
                    return;
                string namespaceId = reader.ReadString(this.dataStream, 4);
                // The key text is keyLength - 8 bytes. For example, a keyLength of 33 gives a
                // 25-byte key, and a key running past the stream end stops parsing.
                if (keyLength - 8 > this.dataStream.Length - this.dataStream.Position)
                    return;
                string key = reader.ReadString(this.dataStream, (int)keyLength - 8);
                // i increases each pass, so Add never sees a duplicate index.
                keys.Add(i, new Tuple<string, string>(namespaceId, key));
            }
            // The item list is looked up among the metadata atom's children, like the key list;
            // without it the keys are dropped.
            var itemListAtom = metadataAtom.Atoms.FirstOrDefault(PredicateCache.IsItemListAtom ?? (PredicateCache.IsItemListAtom = PredicateCache.Instance.MatchItemListAtom));
            if (itemListAtom == null)
                return;
            var values = new Dictionary<int, string>();
            foreach (var atom in itemListAtom.Atoms)
            {
                // The offset of atom data part
                this.dataStream.Position = atom.DataOffset + 4;
                // One item without a "data" tag stops the whole read, including items already
                // collected.
                if (reader.ReadString(this.dataStream, 4) != "data")
                    return;
                // Read data flags
                reader.ReadBytes(this.dataStream, 1);
                reader.ReadBytes(this.dataStream, 3);
                reader.ReadBytes(this.dataStream, 2);
                reader.ReadBytes(this.dataStream, 2);
                // A DataSize under 16 or a value longer than the rest of the stream stops parsing.
                // For example, a DataSize of 21 gives a 5-byte value.
                if (atom.DataSize < 16 || atom.DataSize - 16 > this.dataStream.Length - this.dataStream.Position)
                    return;
                string value = reader.ReadString(this.dataStream, atom.DataSize - 16);
                // The atom's four-character type is the key index stored as a big-endian 32-bit
                // integer. On little-endian hosts the bytes are reversed so ToInt32 reads them in
                // that order; for example, bytes 00 00 00 02 yield key 2.
                var bytes = Encoding.ASCII.GetBytes(atom.Type);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytes);
                }

                var keyId = BitConverter.ToInt32(bytes, 0);
                // The indexer is used rather than Add, so a repeated index keeps the last value
                // read.
                values[keyId] = value;
            }
            // Values whose index has no key entry are ignored by ApplyMetadata.
            this.ApplyMetadata(keys, values);
            // Like the header reader, this leaves the stream at its end.
            this.dataStream.Position = this.dataStream.Length;
        }
        /// <summary>
        /// For each key that has a value, the key text (Item2) is matched exactly and
        /// case-sensitively against a fixed set of names; the namespace (Item1) is not used.
        /// Unrecognised names are skipped. Each continue moves to the next key, and a name that
        /// appears twice ends with the later value.
        /// </summary>
        private void ApplyMetadata(Dictionary<int, Tuple<string, string>> keys, Dictionary<int, string> values)
        {
            if (keys == null || values == null)
                return;

            foreach (var item in keys)
            {
                string value;
                if (!values.TryGetValue(item.Key, out value))
                    continue;

                string key = item.Value.Item2;

                switch (key)
                {
                    case "com.apple.quicktime.title":
                        this.Title = value;
                        continue;
                    case "com.apple.quicktime.genre":
                        this.Genre = value;
                        continue;
                    case "com.apple.quicktime.information":
                        this.Information = value;
                        continue;
                    case "com.apple.quicktime.location.name":
                        this.LocationName = value;
                        continue;
                    case "com.apple.quicktime.location.body":
                        this.LocationBody = value;
                        continue;
                    case "com.apple.quicktime.location.date":
                        this.LocationDate = value;
                        continue;
                    case "com.apple.quicktime.location.role":
                        this.LocationRole = value;
                        continue;
                    case "com.apple.quicktime.location.note":
                        this.LocationNote = value;
                        continue;
                    case "com.apple.quicktime.location.motion":
                        this.LocationMotion = value;
                        continue;
                    case "com.apple.quicktime.director":
                        this.Director = value;
                        continue;
                    case "com.apple.quicktime.location.facing":
                        this.LocationFacing = value;
                        continue;
                    case "com.apple.quicktime.album":
                        this.Album = value;
                        continue;
                    case "com.apple.quicktime.artwork":
                        this.Artwork = value;
                        continue;
                    case "com.apple.quicktime.artist":
                        this.Artist = value;
                        continue;
                    case "com.apple.quicktime.author":
                        this.Author = value;
                        continue;
                    case "com.apple.quicktime.creationdate":
                        this.CreationDate = value;
                        continue;
                    case "com.apple.quicktime.comment":
                        this.Comment = value;
                        continue;
                    case "com.apple.quicktime.copyright":
                        this.Copyright = value;
                        continue;
                    case "com.apple.quicktime.description":
                        this.Description = value;
                        continue;
                    case "com.apple.quicktime.producer":
                        this.Producer = value;
                        continue;
                    case "com.apple.quicktime.keywords":
                        this.Keywords = value;
                        continue;
                    case "com.apple.quicktime.publisher":
                        this.Publisher = value;
                        continue;
                    case "com.apple.quicktime.software":
                        this.Software = value;
                        continue;
                    case "com.apple.quicktime.year":
                        this.Year = value;
                        continue;
                    case "com.apple.quicktime.rating.user":
                        // The rating key fills UserRatings, and the collection key below fills
                        // Users.
                        this.UserRatings = value;
                        continue;
                    case "com.apple.quicktime.collection.user":
                        this.Users = value;
                        continue;
                }
            }
        }
        /// <summary>
        /// These 26 string properties use the private setters only from ApplyMetadata and read
        /// through the base class store by their MetadataKeys entry. CreationDate and Year stay raw
        /// text, separate from MovieCreationTime, which comes from the movie header. A new property
        /// needs a switch case in ApplyMetadata and a descriptor in GetDescriptors.
        /// </summary>
        public string Director { get { return this.GetValue(MetadataKeys.DirectorKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.DirectorKey, value); } }
        public string Description { get { return this.GetValue(MetadataKeys.DescriptionKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.DescriptionKey, value); } }
        public string LocationMotion { get { return this.GetValue(MetadataKeys.LocationMotionKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationMotionKey, value); } }
        public string LocationFacing { get { return this.GetValue(MetadataKeys.LocationFacingKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationFacingKey, value); } }
        public string LocationDate { get { return this.GetValue(MetadataKeys.LocationDateKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationDateKey, value); } }
        public string LocationRole { get { return this.GetValue(MetadataKeys.LocationRoleKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationRoleKey, value); } }
        public string LocationNote { get { return this.GetValue(MetadataKeys.LocationNoteKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationNoteKey, value); } }
        public string LocationBody { get { return this.GetValue(MetadataKeys.LocationBodyKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationBodyKey, value); } }
        public string LocationName { get { return this.GetValue(MetadataKeys.LocationNameKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.LocationNameKey, value); } }
        public string UserRatings { get { return this.GetValue(MetadataKeys.UserRatingsKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.UserRatingsKey, value); } }
        public string Users { get { return this.GetValue(MetadataKeys.UsersKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.UsersKey, value); } }
        public string Year { get { return this.GetValue(MetadataKeys.YearKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.YearKey, value); } }
        public string Software { get { return this.GetValue(MetadataKeys.SoftwareKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.SoftwareKey, value); } }
        public string Producer { get { return this.GetValue(MetadataKeys.ProducerKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.ProducerKey, value); } }
        public string Album { get { return this.GetValue(MetadataKeys.AlbumKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.AlbumKey, value); } }
        public string Keywords { get { return this.GetValue(MetadataKeys.KeywordsKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.KeywordsKey, value); } }
        public string Information { get { return this.GetValue(MetadataKeys.InformationKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.InformationKey, value); } }
        public string Genre { get { return this.GetValue(MetadataKeys.GenreKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.GenreKey, value); } }
        public string Title { get { return this.GetValue(MetadataKeys.TitleKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.TitleKey, value); } }
        public string CreationDate { get { return this.GetValue(MetadataKeys.CreationDateKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.CreationDateKey, value); } }
        public string Copyright { get { return this.GetValue(MetadataKeys.CopyrightKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.CopyrightKey, value); } }
        public string Comment { get { return this.GetValue(MetadataKeys.CommentKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.CommentKey, value); } }
        public string Author { get { return this.GetValue(MetadataKeys.AuthorKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.AuthorKey, value); } }
        public string Artwork { get { return this.GetValue(MetadataKeys.ArtworkKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.ArtworkKey, value); } }
        public string Artist { get { return this.GetValue(MetadataKeys.ArtistKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.ArtistKey, value); } }
        public string Publisher { get { return this.GetValue(MetadataKeys.PublisherKey).ToClass<string>(); } private set { this.SetValue(MetadataKeys.PublisherKey, value); } }
        /// <summary>
        /// Unlike the tag properties, the two header times have public setters and are stored under
        /// literal keys, not MetadataKeys entries. Null means absent or recorded as zero.
        /// </summary>
        public DateTime? MovieCreationTime { get { return this.GetValue("CreationTime").ToStruct<DateTime>(); } set { this.SetValue("CreationTime", value); } }
        public DateTime? MovieModificationTime { get { return this.GetValue("ModificationTime").ToStruct<DateTime>(); } set { this.SetValue("ModificationTime", value); } }
        /// <summary>
        /// SetMovieDuration stores a uint, while this getter reads a long, passing 0 to ToStruct,
        /// and narrows the result to uint.
        /// </summary>
        public uint MovieDuration { get { return (uint)this.GetValue("Duration").ToStruct<long>(0); } }
        private void SetMovieDuration(uint duration) { this.SetValue("Duration", duration); }
        /// <summary>
        /// Both constructors store the atom array under "Atoms", so this is available even without
        /// a stream.
        /// </summary>
        public MovAtom[] Atoms { get { return (this.GetValue("Atoms").ToArray<MovAtom>()); } }
        /// <summary>
        /// One read-only String descriptor is yielded for each of the 26 tag properties, in their
        /// declaration order. Users, Album and Information carry no tags. The header times,
        /// MovieDuration and Atoms are not described here.
        /// </summary>
        override internal IEnumerable<PropertyDescriptor> GetDescriptors()
        {
            yield return new PropertyDescriptor(MetadataKeys.DirectorKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Person.Creator });
            yield return new PropertyDescriptor(MetadataKeys.DescriptionKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Description });
            yield return new PropertyDescriptor(MetadataKeys.LocationMotionKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.LocationFacingKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.LocationDateKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.LocationRoleKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.LocationNoteKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.LocationBodyKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.LocationNameKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Location });
            yield return new PropertyDescriptor(MetadataKeys.UserRatingsKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Rating });
            yield return new PropertyDescriptor(MetadataKeys.UsersKey, MetadataPropertyType.String, PropertyAccessLevels.Read, System.Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor(MetadataKeys.YearKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Time.Created });
            yield return new PropertyDescriptor(MetadataKeys.SoftwareKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Tool.Software });
            yield return new PropertyDescriptor(MetadataKeys.ProducerKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Person.Creator });
            yield return new PropertyDescriptor(MetadataKeys.AlbumKey, MetadataPropertyType.String, PropertyAccessLevels.Read, System.Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor(MetadataKeys.KeywordsKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Keywords });
            yield return new PropertyDescriptor(MetadataKeys.InformationKey, MetadataPropertyType.String, PropertyAccessLevels.Read, System.Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor(MetadataKeys.GenreKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Type });
            yield return new PropertyDescriptor(MetadataKeys.TitleKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Title });
            yield return new PropertyDescriptor(MetadataKeys.CreationDateKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Time.Created });
            yield return new PropertyDescriptor(MetadataKeys.CopyrightKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Legal.Copyright });
            yield return new PropertyDescriptor(MetadataKeys.CommentKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Comment });
            yield return new PropertyDescriptor(MetadataKeys.AuthorKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Person.Creator });
            yield return new PropertyDescriptor(MetadataKeys.ArtworkKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Content.Body });
            yield return new PropertyDescriptor(MetadataKeys.ArtistKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Person.Artist });
            yield return new PropertyDescriptor(MetadataKeys.PublisherKey, MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[] { Tags.Person.Publisher });
        }

        private sealed partial class PredicateCache
        {
            /// <summary>
            /// These static delegates start out null and are assigned by the ?? expressions in the
            /// readers on first use. Each one is bound to a Match method of Instance and is shared
            /// by all packages.
            /// </summary>
            public static Func<MovAtom, bool> IsMovieAtom;
            public static Func<MovAtom, bool> IsMovieHeaderAtom;
            public static Func<MovAtom, bool> IsUserDataAtom;
            public static Func<MovAtom, bool> IsMetadataAtom;
            public static Func<MovAtom, bool> IsKeyListAtom;
            public static Func<MovAtom, bool> IsItemListAtom;
            /// <summary>
            /// This single instance supplies the methods that the cached delegates bind to.
            /// </summary>
            public static readonly PredicateCache Instance = new PredicateCache();
        }
    }
}
