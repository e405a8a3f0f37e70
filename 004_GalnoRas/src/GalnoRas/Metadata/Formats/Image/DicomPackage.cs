using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using ByteArray = System.Byte[];
using StringArray = System.String[];

namespace GalnoRas.Metadata.Formats.Image
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents DICOM specific properties.
    /// This class cannot be inherited.
    /// </summary>
    [ComVisible(false)]
    public sealed class DicomPackage : CustomPackage
    {
        /// <summary>
        /// Gets file offset to DICOM header (in number of bytes from beginning of file)
        /// </summary>
        public int HeaderOffset => this.GetValue(nameof(HeaderOffset)).ToStruct<int>();

        /// <summary>
        /// The key is the property name through nameof, so renaming the property renames the stored
        /// key and its descriptor entry together.
        /// </summary>
        internal void SetHeaderOffset(int value)
        {
            this.SetValue(nameof(HeaderOffset), value);
        }

        /// <summary>
        /// Gets file Header bytes
        /// </summary>
        public byte[] HeaderBytes => this.GetValue(nameof(HeaderBytes)).ToArray<byte>();

        internal void SetHeaderBytes(byte[]? value)
        {
            this.SetValue(nameof(HeaderBytes), value);
        }

        /// <summary>
        /// Gets the number of allocated bits for image pixels
        /// </summary>
        public int BitsAllocated => this.GetValue(nameof(BitsAllocated)).ToStruct<int>();

        internal void SetBitsAllocated(int value)
        {
            this.SetValue(nameof(BitsAllocated), value);
        }

        /// <summary>
        /// Gets the DICOM info.
        /// </summary>
        /// <value>
        /// The DICOM info.
        /// </value>
        public StringArray DicomInfo => this.GetValue(nameof(DicomInfo)).ToArray<string>();

        /// <summary>
        /// The root package copies the image library's info sequence into an array before calling
        /// this, so the stored value is always a string array or null.
        /// </summary>
        internal void SetDicomInfo(StringArray? value)
        {
            this.SetValue(nameof(DicomInfo), value);
        }

        /// <summary>
        /// Gets the color map blue values table.
        /// </summary>
        /// <value>
        /// The blue values table.
        /// </value>
        public ByteArray Blues => this.GetValue("ColorsBlue").ToArray<byte>();

        /// <summary>
        /// The blue table is stored under "ColorsBlue", not "Blues". The getter and the descriptor
        /// use the same literal, so all three must change together or the value can no longer be
        /// read.
        /// </summary>
        internal void SetBlues(ByteArray? value)
        {
            this.SetValue("ColorsBlue", value);
        }

        /// <summary>
        /// Gets the green colors map table.
        /// </summary>
        /// <value>
        /// The green values table.
        /// </value>
        public ByteArray Greens => this.GetValue("ColorsGreen").ToArray<byte>();

        /// <summary>
        /// Stored under "ColorsGreen", which the getter and descriptor also use.
        /// </summary>
        internal void SetGreens(ByteArray? value)
        {
            this.SetValue("ColorsGreen", value);
        }

        /// <summary>
        /// Gets the color map red colors table.
        /// </summary>
        /// <value>
        /// The red values table.
        /// </value>
        public ByteArray Reds => this.GetValue("ColorsRed").ToArray<byte>();

        /// <summary>
        /// Stored under "ColorsRed", which the getter and descriptor also use.
        /// </summary>
        internal void SetReds(ByteArray? value)
        {
            this.SetValue("ColorsRed", value);
        }

        /// <summary>
        /// Gets the number of frames
        /// </summary>
        public int NumberOfFrames => this.GetValue(nameof(NumberOfFrames)).ToStruct<int>();

        internal void SetNumberOfFrames(int value)
        {
            this.SetValue(nameof(NumberOfFrames), value);
        }

        /// <summary>
        /// Lists every stored key with its type, access level and tags. The colour tables are
        /// listed by their literal keys, not by property name, and they are the only entries tagged
        /// as Color.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("ColorsGreen", MetadataPropertyType.ByteArray, PropertyAccessLevels.Full, Tags.PropertyType.Color);
            yield return new PropertyDescriptor("ColorsBlue", MetadataPropertyType.ByteArray, PropertyAccessLevels.Full, Tags.PropertyType.Color);
            yield return new PropertyDescriptor("ColorsRed", MetadataPropertyType.ByteArray, PropertyAccessLevels.Full, Tags.PropertyType.Color);
            yield return new PropertyDescriptor(nameof(HeaderOffset), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(HeaderBytes), MetadataPropertyType.ByteArray, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(BitsAllocated), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(DicomInfo), MetadataPropertyType.StringArray, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(NumberOfFrames), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
        }
    }
}
