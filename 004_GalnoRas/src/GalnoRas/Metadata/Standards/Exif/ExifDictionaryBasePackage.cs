/*
 * Holds EXIF-style TIFF tags as named properties of a package, looked up by the string form of
 * their tag ID. Typed helpers build the matching tag class from a value and store it through
 * SetTag, or remove the entry when the value is null. SetTag keeps one descriptor per tag name,
 * creating a full-access one when none exists and giving it the current char classifier as access
 * filter. Replacing the classifier re-applies it to every existing TIFF descriptor, so descriptors
 * created earlier and later end up with the same filter.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tagging = GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Exif
{
    /// <summary>
    /// Represents EXIF dictionary base package.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract partial class ExifDictionaryBasePackage : CustomPackage
    {
        /// <summary>
        /// Access filter shared by all TiffTagDescriptors of this package; it stays null until the
        /// setter overload assigns one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ICharClassifier charClassifier;

        internal ExifDictionaryBasePackage(TiffTag[] tags) : base(MetadataType.Exif)
        {
            // A null or empty array adds nothing. Tags added here get a null access filter,
            // because no classifier has been assigned yet during construction.
            if (tags != null && tags.Length > 0)
                AddTags(tags);
        }

        internal virtual ICharClassifier __n1dbebaf4359f9da4b769685e()
        {
            return charClassifier;
        }

        internal virtual void __n1dbebaf4359f9da4b769685e(ICharClassifier dictionary)
        {
            // Only a different reference triggers the walk over the descriptors; assigning the
            // same classifier again does nothing.
            if (dictionary != charClassifier)
            {
                this.charClassifier = dictionary;

                foreach (Common.PropertyDescriptor descriptor in GetDescriptors().Values)
                {
                    // Descriptors that are not TiffTagDescriptors are left without a filter.
                    if (descriptor is TiffTagDescriptor tagDescriptor)
                        tagDescriptor.SetAccessFilter(charClassifier);
                }
            }
        }

        /// <summary>
        /// Gets or sets metadata property by a TIFF tag ID.
        /// </summary>
        /// <param name="tagId">TIFF tag ID.</param>
        public TiffTag this[TiffTagID tagId]
        {
            // The key is the enum's string form, the same key that Remove and ContainsTag use.
            get { return (TiffTag)this[tagId.ToString()]; }           
        }

        /// <summary>
        /// Removes a TIFF tag.
        /// </summary>
        /// <param name="tagId">The TIFF tag ID.</param>
        /// <returns>True if the tag has been removed; false otherwise</returns>
        public bool Remove(TiffTagID tagId)
        {
            return TryRemoveProperty(tagId.ToString());
        }

        /// <summary>
        /// Sets a new TIFF tag.
        /// </summary>
        /// <param name="tag">The new tag.</param>
        public void Set(TiffTag tag)
        {
            Guard.ThrowIfNull(tag, "tag");

            SetTag(tag);
        }

        /// <summary>
        /// Clears dictionary tags.
        /// </summary>
        public void Clear()
        {
            RemoveAllProperties();
        }

        internal void AddTags(IEnumerable<TiffTag> tags)
        {
            foreach (TiffTag tag in tags)
                SetTag(tag);
        }

        /// <summary>
        /// Unlike a generic package, this override never invents a descriptor. It returns null when
        /// the name is unknown, when its descriptor is not a TiffTagDescriptor, or when that
        /// descriptor cannot build a tag from the value.
        /// </summary>
        internal override Common.MetadataProperty CreateProperty(string name, Common.PropertyValue propertyValue)
        {
            if (GetDescriptors().ContainsKey(name))
            {
                if (GetDescriptors()[name] is TiffTagDescriptor descriptor)
                {
                    TiffTag tag = descriptor.CreateTag(propertyValue);
                    if (tag != null)
                    {
                        tag.Descriptor = descriptor;
                        return tag;
                    }
                }
            }
            return null;
        }

        internal string GetAsciiValue(TiffTagID tagId)
        {
            // Returns null both when the tag is absent and when it is stored with a non-ASCII tag
            // type.
            if (this[tagId] is TiffAsciiTag tiffTag)
                return tiffTag.TagValue;
            return null;
        }

        internal T[] GetArrayValue<T>(TiffTagID tagId)
        {
            // T must match the stored tag's element type exactly; for example, asking for ushort
            // on a TiffLongTag returns null.
            if (this[tagId] is TiffArrayTag<T> tiffTag)
                return tiffTag.TagValue;
            return null;
        }

        internal T? GetStructValue<T>(TiffTagID tagId) where T : struct
        {
            return (T?)cmpo<T>(tagId);
        }

        internal T GetClassValue<T>(TiffTagID tagId) where T : class
        {
            return (T)cmpo<T>(tagId);
        }

        internal void AddIntegerTag(TiffTagID tagId, TiffTagType type, long? value)
        {
            // A null value means "unset": the existing tag for this ID is removed rather than
            // stored as empty.
            if (value == null)
            {
                ContainsTag(tagId);
            }
            else
            {
                TiffTag tag;
                // The long is narrowed by an explicit cast to the element type that matches the
                // requested type, and the tag holds a one-element array. Rational and floating
                // types are not accepted here.
                switch (type)
                {
                    case TiffTagType.Byte:
                        tag = new TiffByteTag(tagId, new[] { (byte)value.Value });
                        break;

                    case TiffTagType.Short:
                        tag = new TiffShortTag(tagId, new[] { (ushort)value.Value });
                        break;

                    case TiffTagType.Long:
                        tag = new TiffLongTag(tagId, new[] { (uint)value.Value });
                        break;

                    case TiffTagType.SByte:
                        tag = new TiffSByteTag(tagId, new[] { (sbyte)value.Value });
                        break;

                    case TiffTagType.Undefined:
                        tag = new TiffUndefinedTag(tagId, new[] { (byte)value.Value });
                        break;

                    case TiffTagType.SShort:
                        tag = new TiffSShortTag(tagId, new[] { (short)value.Value });
                        break;

                    case TiffTagType.SLong:
                        tag = new TiffSLongTag(tagId, new[] { (int)value.Value });
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("type", type, null);
                }

                SetTag(tag);
            }
        }

        internal void AddRationalArrayTag(TiffTagID tagId, TiffRational[] value)
        {
            AddArrayTag(tagId, TiffTagType.Rational, value);
        }

        internal void AddArrayTag<T>(TiffTagID tagId, TiffTagType type, T[] value)
        {
            // As with AddIntegerTag, a null array removes the tag.
            if (value == null)
            {
                ContainsTag(tagId);
            }
            else
            {
                TiffTag tag;
                // Each case uses an "as" cast, so an element type T that does not match the chosen
                // TIFF type reaches the constructor as a null array. Byte and Undefined both take
                // byte[].
                switch (type)
                {
                    case TiffTagType.Byte:
                        tag = new TiffByteTag(tagId, (value as byte[]));
                        break;

                    case TiffTagType.Short:
                        tag = new TiffShortTag(tagId, value as ushort[]);
                        break;

                    case TiffTagType.Long:
                        tag = new TiffLongTag(tagId, (value as uint[]));
                        break;

                    case TiffTagType.Rational:
                        tag = new TiffRationalTag(tagId, (value as TiffRational[]));
                        break;

                    case TiffTagType.SByte:
                        tag = new TiffSByteTag(tagId, (value as sbyte[]));
                        break;

                    case TiffTagType.Undefined:
                        tag = new TiffUndefinedTag(tagId, (value as byte[]));
                        break;

                    case TiffTagType.SShort:
                        tag = new TiffSShortTag(tagId, (value as short[]));
                        break;

                    case TiffTagType.SLong:
                        tag = new TiffSLongTag(tagId, (value as int[]));
                        break;

                    case TiffTagType.SRational:
                        tag = new TiffSRationalTag(tagId, (value as TiffSRational[]));
                        break;

                    case TiffTagType.Float:
                        tag = new TiffFloatTag(tagId, (value as float[]));
                        break;

                    case TiffTagType.Double:
                        tag = new TiffDoubleTag(tagId, (value as double[]));
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("type", type, null);
                }

                SetTag(tag);
            }
        }

        /// <summary>
        /// Wraps a single rational in a one-element array. A null value removes the tag.
        /// </summary>
        internal void AddRationalTag(TiffTagID tagId, TiffRational value)
        {
            if (value == null)
            {
                ContainsTag(tagId);
            }
            else
            {
                TiffTag tag = new TiffRationalTag(tagId, new[] { value });
                SetTag(tag);
            }
        }

        /// <summary>
        /// A null string removes the tag, while an empty string is stored as a tag.
        /// </summary>
        internal void AddAsciiTag(TiffTagID tagId, string value)
        {
            if (value == null)
            {
                ContainsTag(tagId);
            }
            else
            {
                TiffTag tag = new TiffAsciiTag(tagId, value);
                SetTag(tag);
            }
        }

        /// <summary>
        /// Removes the property for this ID and returns RemoveProperty's result.
        /// </summary>
        internal bool ContainsTag(TiffTagID tagId)
        {
            return RemoveProperty((tagId).ToString());
        }

        void SetTag(TiffTag tag)
        {
            // Overwrites any earlier tag with the same name, so the last Set or Add for a name
            // wins.
            Dictionary[tag.Name] = tag;
            if (!GetDescriptors().ContainsKey(tag.Name))
            {                
                // New names always get full access. The current classifier is applied right away,
                // because the setter only updates descriptors that already exist.
                TiffTagDescriptor descriptor = new TiffTagDescriptor(tag.TagID, tag.TagType, Common.PropertyAccessLevels.Full);
                descriptor.SetAccessFilter(charClassifier);                
                GetDescriptors().Add(tag.Name, descriptor);
            }
            // The tag is linked to the stored descriptor even when that descriptor already
            // existed, so a replaced tag inherits the earlier descriptor's access level and
            // filter.
            tag.Descriptor = GetDescriptors()[tag.Name];
            LogAddOrUpdate(tag.Name);
        }
    }
}
