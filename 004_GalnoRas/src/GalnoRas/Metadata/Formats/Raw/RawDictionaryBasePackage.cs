/*
 * Keeps a set of raw tags keyed by name, each paired with a RawPropertyDescriptor that carries the
 * package's current ICharClassifier owner. Every way of adding a tag ends in SetTag, which stores
 * the tag, creates a descriptor the first time a name is seen and links the tag to it. The typed
 * helpers that add a tag treat a null value as a request to remove that tag. Reads look a tag up
 * by the decimal text of its identifier, cast it to the expected tag class and return null when
 * the cast or the lookup yields nothing. SetOwner pushes a new owner to the existing descriptors,
 * and SetTag gives new descriptors the owner held at that moment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Formats.Raw.Tag;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Represents an abstract package of <see cref="RawTag"/>'s.
    /// </summary>
    [ComVisible(false)]
    public abstract partial class RawDictionaryBasePackage : CustomPackage
    {
        /// <summary>
        /// Owner handed to each RawPropertyDescriptor; it stays null until SetOwner assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICharClassifier endian;

        /// <summary>
        /// A null or empty array adds nothing; tags added here get descriptors whose owner is null
        /// until SetOwner is called.
        /// </summary>
        internal RawDictionaryBasePackage(RawTag[] items = null)
            : base(MetadataType.Exif)
        {
            if (items != null && items.Length > 0)
                AddTags((IEnumerable<RawTag>)items);
        }

        internal void AddTags(RawTag[] items)
        {
            AddTags((IEnumerable<RawTag>)items);
        }

        internal virtual ICharClassifier GetOwner()
        {
            return endian;
        }

        internal virtual void SetOwner(ICharClassifier value)
        {
            // Passing the current owner again returns early, so the descriptors are not walked.
            if (ReferenceEquals(value, endian))
            {
                return;
            }

            endian = value;
            // Only RawPropertyDescriptor entries receive the owner; any other descriptor kind is
            // skipped.
            foreach (var descriptor in GetDescriptors().Values)
            {
                RawPropertyDescriptor rawDescriptor = descriptor as RawPropertyDescriptor;

                if (rawDescriptor == null)
                {
                    continue;
                }

                rawDescriptor.SetOwner(endian);
            }
        }

        /// <summary>
        /// Gets tag <see cref="T:GalnoRas.Metadata.Formats.Raw.Tag.RawTag"/> by identifier.
        /// </summary>
        /// <param name="tagId">Tag identifier.</param>
        public RawTag this[uint tagId]
        {
            // The key is the decimal text of the identifier, so 34853 is looked up as "34853"; the
            // cast fails if the stored property is not a RawTag.
            get { return (RawTag)base[tagId.ToString()]; }
        }

        /// <summary>
        /// Removes <see cref="T:GalnoRas.Metadata.Formats.Raw.Tag.RawTag"/> by identifier.
        /// </summary>
        /// <param name="tagId">The tag identifier.</param>
        /// <returns>Returns a value indicating whether the removal was successful.</returns>
        public bool Remove(uint tagId)
        {
            // Uses the same decimal-text key as the indexer.
            return TryRemoveProperty(tagId.ToString());
        }

        /// <summary>
        /// Sets the specified raw tag.
        /// </summary>
        /// <param name="tag">The raw tag.</param>
        /// <exception cref="System.ArgumentNullException">tag</exception>
        public void Set(RawTag tag)
        {
            Guard.ThrowIfNull(tag, "tag");

            // A tag with the same name as a stored one replaces it.
            SetTag(tag);
        }

        /// <summary>
        /// Clears items collection.
        /// </summary>
        public void Clear()
        {
            RemoveAllProperties();
        }

        /// <summary>
        /// Tags are applied in order, so a later tag with a duplicate name overwrites an earlier
        /// one.
        /// </summary>
        internal void AddTags(IEnumerable<RawTag> tags)
        {
            foreach (var tag in tags)
                SetTag(tag);
        }

        internal string GetAsciiValue(uint tagId)
        {
            var tag = this[tagId] as RawAsciiTag;
            if (tag != null)
            {
                return tag.TagValue;
            }
            else
            {
                return null;
            }
        }

        internal T[] GetArrayValue<T>(uint tagId)
        {
            var tag = this[tagId] as RawArrayTag<T>;
            if (tag != null)
            {
                return tag.TagValue;
            }
            else
            {
                return null;
            }
        }

        private object ReadTagValue<T>(uint tagId)
        {
            // The single value: the first element of an array tag of T, or the stored value when
            // it is a T; null when the tag is absent, empty or of another type.
            var tag = this[tagId];
            if (tag == null)
            {
                return null;
            }
            var arrayTag = tag as RawArrayTag<T>;
            if (arrayTag != null)
            {
                // An array tag holding {3, 5} yields 3, and an empty array yields null rather than
                // throwing.
                return arrayTag.TagValue.Length > 0 ? (object)arrayTag.TagValue[0] : null;
            }
            // Reached for tags that are not array tags of T; a stored value of another type gives
            // null.
            var value = tag.GetStoredValue();
            return value is T ? value : null;
        }

        internal T? GetStructValue<T>(uint tagId) where T : struct
        {
            // A null result becomes a T? with no value; otherwise the boxed T is unboxed.
            return (T?)ReadTagValue<T>(tagId);
        }

        internal T GetObjectValue<T>(uint tagId) where T : class
        {
            return (T)ReadTagValue<T>(tagId);
        }

        /// <summary>
        /// Wraps the value in a one-element array of the narrowed type. In the default unchecked
        /// context, 300 stored as Byte becomes 44.
        /// </summary>
        internal void AddTypedTag(uint tagId, RawTagType type, long? value)
        {
            if (value == null)
            {
                RemoveTag(tagId);
                return;
            }

            RawTag tag;

            switch (type)
            {
                case RawTagType.Byte:
                    tag = new RawByteTag(tagId, new[] { (byte)value.Value });
                    break;
                case RawTagType.Short:
                    tag = new RawShortTag(tagId, new[] { (ushort)value.Value });
                    break;
                case RawTagType.Long:
                    tag = new RawLongTag(tagId, new[] { (uint)value.Value });
                    break;
                case RawTagType.SByte:
                    tag = new RawSByteTag(tagId, new[] { (sbyte)value.Value });
                    break;
                case RawTagType.Undefined:
                    tag = new RawUndefinedTag(tagId, new[] { (byte)value.Value });
                    break;
                case RawTagType.SShort:
                    tag = new RawSShortTag(tagId, new[] { (short)value.Value });
                    break;
                case RawTagType.SLong:
                    tag = new RawSLongTag(tagId, new[] { (int)value.Value });
                    break;
                default:
                    // Any type outside these seven cases throws, including rational,
                    // floating-point and ASCII types.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }

            SetTag(tag);
        }

        /// <summary>
        /// Forwards to AddArrayTag, so a null array removes the tag.
        /// </summary>
        internal void AddRationalTags(uint tagId, RawRational[] value)
        {
            AddArrayTag(tagId, RawTagType.Rational, value);
        }

        /// <summary>
        /// The element type T must match the chosen case; a mismatch, such as int[] with Short,
        /// makes the as cast yield null, and that null is passed to the tag constructor.
        /// </summary>
        internal void AddArrayTag<T>(uint tagId, RawTagType type, T[] value)
        {
            if (value == null)
            {
                RemoveTag(tagId);
                return;
            }

            RawTag tag;
            object values = value;

            switch (type)
            {
                case RawTagType.Byte:
                    tag = new RawByteTag(tagId, values as byte[]);
                    break;
                case RawTagType.Short:
                    tag = new RawShortTag(tagId, values as ushort[]);
                    break;
                case RawTagType.Long:
                    tag = new RawLongTag(tagId, values as uint[]);
                    break;
                case RawTagType.Rational:
                    tag = new RawRationalTag(tagId, values as RawRational[]);
                    break;
                case RawTagType.SByte:
                    tag = new RawSByteTag(tagId, values as sbyte[]);
                    break;
                case RawTagType.Undefined:
                    tag = new RawUndefinedTag(tagId, values as byte[]);
                    break;
                case RawTagType.SShort:
                    tag = new RawSShortTag(tagId, values as short[]);
                    break;
                case RawTagType.SLong:
                    tag = new RawSLongTag(tagId, values as int[]);
                    break;
                case RawTagType.SRational:
                    tag = new RawSRationalTag(tagId, values as RawSRational[]);
                    break;
                case RawTagType.Float:
                    tag = new RawFloatTag(tagId, values as float[]);
                    break;
                case RawTagType.Double:
                    tag = new RawDoubleTag(tagId, values as double[]);
                    break;
                default:
                    // Types not listed above, such as ASCII, throw here.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }

            SetTag(tag);
        }

        /// <summary>
        /// A null rational removes the tag; otherwise a one-element rational tag is stored.
        /// </summary>
        internal void AddRationalTag(uint tagId, RawRational value)
        {
            if (value == null)
            {
                RemoveTag(tagId);
                return;
            }

            RawTag tag = new RawRationalTag(tagId, new[] { value });
            SetTag(tag);
        }

        /// <summary>
        /// A null string removes the tag; an empty string is still stored as a tag.
        /// </summary>
        internal void AddAsciiTag(uint tagId, string value)
        {
            if (value == null)
            {
                RemoveTag(tagId);
                return;
            }

            RawTag tag = new RawAsciiTag(tagId, value);
            SetTag(tag);
        }

        internal bool RemoveTag(uint tagId)
        {
            return RemoveProperty(tagId.ToString());
        }

        private void SetTag(RawTag tag)
        {
            // Assigning by key replaces any tag already stored under this name.
            GetProperties()[tag.Name] = tag;
            // A descriptor is created only for a new name, so a later tag with the same name but a
            // different TagType keeps the earlier descriptor.
            if (!GetDescriptors().ContainsKey(tag.Name))
            {
                var tagDescriptor = new RawPropertyDescriptor(tag.TagID, tag.TagType, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
                // New descriptors take whatever owner is current; one that is still null is
                // replaced later through SetOwner.
                tagDescriptor.SetOwner(endian);
                GetDescriptors().Add(tag.Name, tagDescriptor);
            }

            // Links the tag to the stored descriptor, whether it is new or already existed.
            tag.Descriptor = GetDescriptors()[tag.Name];
            // Called for both new and replaced tags.
            LogAddOrUpdate(tag.Name);
        }
    }
}
