using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents ID3V2 audio tag.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class ID3V2Tag : ID3Tag
    {
        private readonly Id3Version source;

        /// <summary>
        /// Initializes a new instance of the <see cref="ID3V2Tag" /> class.
        /// </summary>
        /// <param name="source">The tag version information.</param>
        /// <param name="tagFrames">The tag frames.</param>
        internal ID3V2Tag(Id3Version source, ID3V2TagFrame[] tagFrames)
            : base(MetadataType.ID3V2)
        {
            // The version information is kept only to be handed back through GetSource.
            this.source = source;

            SetValue(nameof(Version), source.FormatVersion());
            SetValue(nameof(TagSize), source.Revision());

            foreach (var tagFrame in tagFrames)
            {
                // Passing false keeps every frame read from the file, including repeats that Add
                // would refuse.
                GetFrameProperty(tagFrame, false);
            }
        }

        /// <summary>
        /// Gets the version of the tag.
        /// </summary>
        /// <value>The version of the tag.</value>
        public override string Version { get { return GetValue(nameof(Version)).ToClass<string>(); } }

        /// <summary>
        /// Gets a size of the tag in uncompressed format (excluding header in v2.3 version).
        /// </summary>
        /// <value>The size of the tag.</value>
        public int TagSize { get { return GetValue(nameof(TagSize)).ToStruct<int>(0); } }

        /// <summary>
        /// Gets or sets the name of the album.
        /// </summary>
        /// <value>The name of the album.</value>
        public string Album { get { return GetStringProperty("TALB"); } set { SetStringProperty("TALB", value); } }

        /// <summary>
        /// Gets or sets the artist.
        /// </summary>
        /// <value>The artist.</value>
        public string Artist { get { return GetStringProperty("TPE1") ; } set { SetStringProperty("TPE1", value); } }

        /// <summary>
        /// Gets or sets the band.
        /// </summary>
        /// <value>The band.</value>
        public string Band { get { return GetStringProperty("TPE2"); } set { SetStringProperty("TPE2", value); } }

        /// <summary>
        /// Gets or sets the bits per minute.
        /// </summary>
        /// <value>The bits per minute.</value>
        public string BitsPerMinute { get { return GetStringProperty("TBPM"); } set { SetStringProperty("TBPM", value); } }

        /// <summary>
        /// Gets or sets the composers.
        /// </summary>
        /// <value>The composers.</value>
        public string Composers { get { return GetStringProperty("TCOM"); } set { SetStringProperty("TCOM", value); } }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
        public string ContentType { get { return GetStringProperty("TCON"); } set { SetStringProperty("TCON", value); } }

        /// <summary>
        /// Gets or sets the copyright.
        /// </summary>
        /// <value>The copyright.</value>
        public string Copyright { get { return GetStringProperty("TCOP"); } set { SetStringProperty("TCOP", value); } }

        /// <summary>
        /// Gets or sets the year and date of the recording.
        /// </summary>
        /// <value>The year and date of the recording.</value>
        public string Date { get { return GetStringProperty("TDAT"); } set { SetStringProperty("TDAT", value); } }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public string EncodedBy { get { return GetStringProperty("TENC"); } set { SetStringProperty("TENC", value); } }

        /// <summary>
        /// Gets or sets the publisher.
        /// </summary>
        /// <value>The publisher.</value>
        public string Publisher { get { return GetStringProperty("TPUB"); } set { SetStringProperty("TPUB", value); } }

        /// <summary>
        /// Gets or sets the time and hour of the recording.
        /// </summary>
        /// <value>The time and hour of the recording.</value>
        public string Time { get { return GetStringProperty("TIME"); } set { SetStringProperty("TIME", value); } }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get { return GetStringProperty("TIT2"); } set { SetStringProperty("TIT2", value); } }

        /// <summary>
        /// Gets or sets the subtitle.
        /// </summary>
        /// <value>The subtitle.</value>
        public string Subtitle { get { return GetStringProperty("TIT3"); } set { SetStringProperty("TIT3", value); } }

        /// <summary>
        /// Gets or sets the musical key.
        /// </summary>
        /// <value>The musical key.</value>
        public string MusicalKey { get { return GetStringProperty("TKEY"); } set { SetStringProperty("TKEY", value); } }

        /// <summary>
        /// Gets or sets the length in milliseconds.
        /// </summary>
        /// <value>The length in milliseconds.</value>
        public string LengthInMilliseconds { get { return GetStringProperty("TLEN"); } set { SetStringProperty("TLEN", value); } }

        /// <summary>
        /// Gets or sets the original album.
        /// </summary>
        /// <value>The original album.</value>
        public string OriginalAlbum { get { return GetStringProperty("TOAL"); } set { SetStringProperty("TOAL", value); } }

        /// <summary>
        /// Gets or sets the track number.
        /// </summary>
        /// <value>The track number.</value>
        public string TrackNumber { get { return GetStringProperty("TRCK"); } set { SetStringProperty("TRCK", value); } }

        /// <summary>
        /// Gets or sets the size in bytes.
        /// </summary>
        /// <value>The size in bytes.</value>
        public string SizeInBytes { get { return GetStringProperty("TSIZ"); } set { SetStringProperty("TSIZ", value); } }

        /// <summary>
        /// Gets or sets the ISRC (International Standard Recording Code).
        /// </summary>
        /// <value>International Standard Recording Code.</value>
        public string Isrc { get { return GetStringProperty("TSRC"); } set { SetStringProperty("TSRC", value); } }

        /// <summary>
        /// Gets or sets the modified hardware or software.
        /// </summary>
        /// <value>The modified hardware or software.</value>
        public string SoftwareHardware { get { return GetStringProperty("TSSE"); } set { SetStringProperty("TSSE", value); } }

        /// <summary>
        /// Gets or sets the release year.
        /// </summary>
        /// <value>The release year.</value>
        public string Year { get { return GetStringProperty("TYER"); } set { SetStringProperty("TYER", value); } }

        /// <summary>
        /// Sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        public ID3V2CommentFrame[] Comments { set { SetFrames("COMM", value); } }

        /// <summary>
        /// Sets the attached pictures.
        /// </summary>
        /// <value>The attached pictures.</value>
        public ID3V2AttachedPictureFrame[] AttachedPictures { set { SetFrames("APIC", value); } }

        /// <summary>
        /// Returns a list value representation of the tag.
        /// </summary>
        /// <returns>The list value representation of the tag.</returns>
        public IReadOnlyList<ID3V2TagFrame> ToList()
        {
            ID3V2TagFrame specializedValue = null;
            ReadOnlyList<ID3V2TagFrame> list = new ReadOnlyList<ID3V2TagFrame>();
            foreach (MetadataPackage value in ChildPackages())
            {
                // Child packages that are not frames are skipped. The list follows the order of
                // ChildPackages.
                if ((specializedValue = value as ID3V2TagFrame) != null)
                {
                    list.AddItem(specializedValue);
                }
            }
            return list;
        }

        internal Id3Version GetSource()
        {
            return source;
        }

        /// <summary>
        /// Removes the attached pictures.
        /// </summary>
        public void RemoveAttachedPictures()
        {
            Clear("APIC");
        }

        /// <summary>
        /// Gets the frames by its identifier.
        /// </summary>
        /// <param name="frameId">The frame identifier.</param>
        /// <returns>The frames array.</returns>
        public ID3V2TagFrame[] Get(string frameId)
        {
            return GetFrameProperty(frameId);
        }

        /// <summary>
        /// Sets the specified frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public void Set(ID3V2TagFrame frame)
        {
            Guard.ThrowIfNull(frame, "frame");
            // Both names are cleared first, so Set replaces every frame of that id with this one
            // frame.
            Clear(frame.Id);
            SetValue(frame.Id, frame);
        }

        /// <summary>
        /// Clears the property by its identifier.
        /// </summary>
        /// <param name="frameId">The frame identifier.</param>
        public void Clear(string frameId)
        {
            // Both the plural and the single name are removed. An id with no frames is left
            // unchanged.
            RemoveProperty(BuildFrameIdPropertyName(frameId));
            RemoveProperty(frameId);
        }

        /// <summary>
        /// Adds the specified frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <exception cref="System.ArgumentException">The provided frame is incompatible with the existing frames of the same kind</exception>
        public void Add(ID3V2TagFrame frame)
        {
            // A null frame reaches the guard inside GetFrameProperty before anything is stored. A
            // refused frame leaves the tag unchanged.
            if (!GetFrameProperty(frame, true)) throw new ArgumentException("The provided frame is incompatible with the existing frames of the same kind");
        }

        /// <summary>
        /// Removes the specified frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public void Remove(ID3V2TagFrame frame)
        {
            Guard.ThrowIfNull(frame, "frame");
            string pluralPropertyName = BuildFrameIdPropertyName(frame.Id);
            // Frames of this id live either in the plural array or under the bare id, never both,
            // so only one branch can apply.
            PropertyValue piecesValue = GetValue(pluralPropertyName);
            if (!piecesValue.IsNull())
            {
                List<ID3V2TagFrame> piecesList = new List<ID3V2TagFrame>(piecesValue.ToArray<ID3V2TagFrame>());
                // This matches by the list's equality for frames. When the frame is not found, the
                // tag is left unchanged.
                if (piecesList.Remove(frame))
                {
                    // A single remaining frame stays in a one-element plural array. Readers still
                    // find it there because the plural name is checked first.
                    if (piecesList.Count > 0)
                    {
                        SetValue(pluralPropertyName, piecesList.ToArray());
                    }
                    else
                    {
                        // An empty array is not kept, so a later Add of this id starts again from
                        // the bare id.
                        RemoveProperty(pluralPropertyName);
                    }
                }
            }
            else
            {
                // The object casts force a reference comparison, so only this very instance is
                // removed. An equal but separate frame is left in place.
                if ((object)GetValue(frame.Id).ToClass<ID3V2TagFrame>() == (object)frame)
                {
                    RemoveProperty(frame.Id);
                }
            }
        }

        internal override MetadataProperty CreateProperty(string name, PropertyValue value)
        {
            // Frame ids outside the fixed list below get a descriptor here the first time a frame
            // is stored under them, with Remove access only.
            if (value.ToArray<ID3V2TagFrame>() != null || value.ToClass<ID3V2TagFrame>() != null)
            {
                if (!GetDescriptors().ContainsKey(name)) GetDescriptors().Add(name, new PropertyDescriptor(name, value.Type, PropertyAccessLevels.Remove));
            }

            return base.CreateProperty(name, value);
        }

        /// <summary>
        /// Each id is described twice because its frames may sit under the bare id or under the
        /// plural name built by BuildFrameIdPropertyName.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("TALB", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Content.Album);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TALB"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Content.Album);
            yield return new PropertyDescriptor("TCOP", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Legal.Copyright);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TCOP"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Legal.Copyright);
            yield return new PropertyDescriptor("TDAT", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TDAT"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor("TIME", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TIME"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor("TPUB", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Person.Publisher);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TPUB"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Person.Publisher);
            yield return new PropertyDescriptor("TIT2", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Content.Title);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TIT2"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Content.Title);
            yield return new PropertyDescriptor("TOAL", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Origin.Source);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TOAL"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Origin.Source);
            yield return new PropertyDescriptor("TSIZ", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.PropertyType.Measure);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TSIZ"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.PropertyType.Measure);
            yield return new PropertyDescriptor("TSRC", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.PropertyType.Identifier);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TSRC"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.PropertyType.Identifier);
            yield return new PropertyDescriptor("TSSE", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Tool.Software, Tags.Tool.Hardware);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TSSE"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Tool.Software, Tags.Tool.Hardware);
            yield return new PropertyDescriptor("TYER", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TYER"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor("COMM", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Content.Comment);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("COMM"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Content.Comment);
            yield return new PropertyDescriptor("APIC", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Content.Thumbnail);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("APIC"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Content.Thumbnail);
            yield return new PropertyDescriptor("TPE1", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Person.Artist);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TPE1"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Person.Artist);
            yield return new PropertyDescriptor("TPE2", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, Tags.Person.Artist);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TPE2"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Person.Artist);
            yield return new PropertyDescriptor("TBPM", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TBPM"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TCOM", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TCOM"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TCON", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TCON"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TENC", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TENC"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TIT3", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TIT3"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TKEY", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TKEY"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TLEN", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TLEN"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("TRCK", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor(BuildFrameIdPropertyName("TRCK"), MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
        }

        /// <summary>
        /// A null array just clears the id. If Add refuses a frame part-way through, the frames
        /// added before it stay in place and the rest are not added.
        /// </summary>
        private void SetFrames(string frameId, ID3V2TagFrame[] frames)
        {
            // Clearing first means the new array fully replaces earlier frames instead of being
            // appended to them.
            Clear(frameId);
            if (frames != null) foreach (var frame in frames) Add(frame);
        }

        private void SetStringProperty(string frameId, string value)
        {
            // Null removes the field. Any other string, including an empty one, replaces all
            // frames of the id with one text frame in the default encoding.
            if (value != null)
                Set(new ID3V2TextFrame(frameId, ID3V2EncodingType.Default, value));
            else
                Clear(frameId);
        }

        private TFrame GetMonoFrameProperty<TFrame>(string frameId) where TFrame : ID3V2TagFrame
        {
            // The cast throws InvalidCastException when the stored frame is of another frame type.
            return (TFrame)GetMonoFrameProperty(frameId);
        }

        /// <summary>
        /// This returns the first frame of the id, or null when there is none, so extra frames of
        /// the same id are ignored.
        /// </summary>
        private ID3V2TagFrame GetMonoFrameProperty(string frameId)
        {
            ID3V2TagFrame result = null;
            ID3V2TagFrame[] frames = GetFrameProperty(frameId);
            if (frames != null)
            {
                if (frames.Length > 0)
                {
                    result = frames[0];
                }
            }
            return result;
        }

        private TFrame[] GetPolyFrameProperty<TFrame>(string frameId) where TFrame : ID3V2TagFrame
        {
            // This stays null when the id has no frames, in line with GetFrameProperty.
            TFrame[] result = null;
            ID3V2TagFrame[] frames = GetFrameProperty(frameId);
            if (frames != null)
            {
                result = new TFrame[frames.Length];
                // Array.Copy throws InvalidCastException if any stored frame is not a TFrame.
                Array.Copy(frames, result, frames.Length);
            }
            return result;
        }

        private ID3V2TagFrame[] GetFrameProperty(string frameId)
        {
            // The plural name is checked first because, after a second frame is added, the bare id
            // no longer holds a value.
            PropertyValue piecesValue = GetValue(BuildFrameIdPropertyName(frameId));
            if (!piecesValue.IsNull())
            {
                return piecesValue.ToArray<ID3V2TagFrame>();
            }
            PropertyValue singleValue = GetValue(frameId);
            if (!singleValue.IsNull())
            {
                return new ID3V2TagFrame[] { singleValue.ToClass<ID3V2TagFrame>() };
            }
            // This returns null, not an empty array, when the id has no frames, so callers must
            // test for null.
            return null;
        }

        /// <summary>
        /// This stores one frame under its id and returns false only when SetFrameProperty refuses
        /// it. The first frame of an id goes under the bare id; later ones go under the plural
        /// name.
        /// </summary>
        private bool GetFrameProperty(ID3V2TagFrame frame, bool strictOrder)
        {
            Guard.ThrowIfNull(frame, "frame");
            ID3V2TagFrame[] frames = GetFrameProperty(frame.Id);
            if (frames != null)
            {
                // Once a second frame with the same id arrives, all frames move to the plural name
                // and the single entry is dropped. Afterwards only one of the two names holds
                // frames for a given id, and every reader checks the plural name first.
                if (SetFrameProperty(BuildFrameIdPropertyName(frame.Id), frames, frame, strictOrder))
                {
                    RemoveProperty(frame.Id);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                SetValue(frame.Id, frame);
                return true;
            }
        }

        /// <summary>
        /// With strictOrder set, the new frame is refused when any stored frame is not different
        /// from it, and nothing is changed. Otherwise it is always appended.
        /// </summary>
        private bool SetFrameProperty(string piecesPropertyName, ID3V2TagFrame[] frames, ID3V2TagFrame frame, bool strictOrder)
        {
            if (strictOrder)
            {
                foreach (ID3V2TagFrame ownedFrame in frames)
                {
                    if (!frame.IsDifferentFrom(ownedFrame)) return false;
                }
            }

            // A new array one slot longer replaces the stored one instead of growing it. For
            // example, two stored frames give a three-slot array with the new frame at index 2.
            ID3V2TagFrame[] newFrames = new ID3V2TagFrame[frames.Length + 1];
            Array.Copy(frames, newFrames, frames.Length);
            newFrames[newFrames.Length - 1] = frame;
            SetValue(piecesPropertyName, newFrames);
            return true;
        }

        /// <summary>
        /// For example, "COMM" gives "COMMs". The plural name holds the array once an id has more
        /// than one frame.
        /// </summary>
        private string BuildFrameIdPropertyName(string frameId)
        {
            return frameId + "s";
        }
    }
}
