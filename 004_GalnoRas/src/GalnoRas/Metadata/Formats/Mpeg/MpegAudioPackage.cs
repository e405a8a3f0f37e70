/*
 * Holds decoded MPEG audio header fields in the key-value store inherited from CustomPackage.
 * Internal setters write each field under a fixed string key, public getters read the same key
 * back with a fallback when nothing was stored, and FetchKnownPropertyDescriptors declares the
 * type, access level and tags of every key. Enum fields are stored as int and cast back on read.
 * Several keys differ from their property names ("HasCrc", "Channel", "Original"), so a setter,
 * its getter and its descriptor must be renamed together, or reads fall back to defaults.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Mpeg
{
    /// <summary>
    /// Represents the MPEG package.
    /// </summary>
    [ComVisible(false)]
    public sealed class MpegAudioPackage : CustomPackage
    {
        /// <summary>
        /// Gets the MPEG audio version.
        /// </summary>
        public MpegAudioVersion MpegAudioVersion { get { return (MpegAudioVersion)GetValue("MpegAudioVersion").ToStruct<int>(0); } }

        /// <summary>
        /// Stored as int to match the Integer descriptor; the getter falls back to 0, so an unset
        /// version reads as MpegAudioVersion value 0.
        /// </summary>
        internal void SetMpegAudioVersion(MpegAudioVersion value)
        {
            SetValue("MpegAudioVersion", (int)value);
        }

        /// <summary>
        /// Gets the layer of MPEG data.
        /// </summary>
        public int Layer { get { return GetValue("Layer").ToStruct<int>(-1); } }

        /// <summary>
        /// The getter returns -1 until this is called.
        /// </summary>
        internal void SetLayer(int value)
        {
            SetValue("Layer", value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has CRC.
        /// </summary>
        public bool IsProtected { get { return GetValue("HasCrc").ToStruct<bool>(false); } }

        /// <summary>
        /// Written under "HasCrc", not "IsProtected"; the getter reads that key and yields false
        /// when it is unset.
        /// </summary>
        internal void SetIsProtected(bool value)
        {
            SetValue("HasCrc", value);
        }

        /// <summary>
        /// Gets a header position of the file.
        /// </summary>
        public long HeaderPosition { get { return GetValue("HeaderPosition").ToStruct<long>(-1); } }

        /// <summary>
        /// Stored as a long to match the Long descriptor; an unset position reads as -1.
        /// </summary>
        internal void SetHeaderPosition(long value)
        {
            SetValue("HeaderPosition", value);
        }

        /// <summary>
        /// Gets a bitrate.
        /// </summary>
        public int Bitrate { get { return GetValue("Bitrate").ToStruct<int>(-1); } }

        /// <summary>
        /// Stored exactly as given with no unit conversion; reads as -1 until set, as does
        /// Frequency.
        /// </summary>
        internal void SetBitrate(int value)
        {
            SetValue("Bitrate", value);
        }

        /// <summary>
        /// Gets a frequency.
        /// </summary>
        public int Frequency { get { return GetValue("Frequency").ToStruct<int>(-1); } }

        internal void SetFrequency(int value)
        {
            SetValue("Frequency", value);
        }

        /// <summary>
        /// Gets the value of padding bit.
        /// </summary>
        public int PaddingBit { get { return GetValue("PaddingBit").ToStruct<int>(-1); } }

        /// <summary>
        /// Kept as int even though it holds a bit, matching the Integer descriptor; unset reads as
        /// -1, whereas the bool PrivateBit falls back to false.
        /// </summary>
        internal void SetPaddingBit(int value)
        {
            SetValue("PaddingBit", value);
        }

        /// <summary>
        /// Gets the value of the private bit.
        /// </summary>
        public bool PrivateBit { get { return GetValue("PrivateBit").ToStruct<bool>(false); } }

        internal void SetPrivateBit(bool value)
        {
            SetValue("PrivateBit", value);
        }

        /// <summary>
        /// Gets the channel mode.
        /// </summary>
        public MpegChannelMode ChannelMode { get { return (MpegChannelMode)GetValue("Channel").ToStruct<int>(-1); } }

        /// <summary>
        /// Written under "Channel" and cast to int; an unset value reads as (MpegChannelMode)-1,
        /// which need not be a named member.
        /// </summary>
        internal void SetChannelMode(MpegChannelMode value)
        {
            SetValue("Channel", (int)value);
        }

        /// <summary>
        /// Gets a value indicating whether the file is copyrighted.
        /// </summary>
        public bool Copyright { get { return GetValue("Copyright").ToStruct<bool>(false); } }

        internal void SetCopyright(bool value)
        {
            SetValue("Copyright", value);
        }

        /// <summary>
        /// Gets a value indicating whether the file is original.
        /// </summary>
        public bool IsOriginal { get { return GetValue("Original").ToStruct<bool>(false); } }

        /// <summary>
        /// Written under "Original" rather than under the property name.
        /// </summary>
        internal void SetIsOriginal(bool value)
        {
            SetValue("Original", value);
        }

        /// <summary>
        /// Gets the value of emphasis.
        /// </summary>
        public MpegEmphasis Emphasis { get { return (MpegEmphasis)GetValue("Emphasis").ToStruct<int>(0); } }

        /// <summary>
        /// Unlike most int fields, emphasis falls back to 0 rather than -1 when unset.
        /// </summary>
        internal void SetEmphasis(MpegEmphasis value)
        {
            SetValue("Emphasis", (int)value);
        }

        /// <summary>
        /// Gets the mode extension bits.
        /// </summary>
        public int ModeExtensionBits { get { return GetValue("ModeExtensionBits").ToStruct<int>(-1); } }

        internal void SetModeExtensionBits(int value)
        {
            SetValue("ModeExtensionBits", value);
        }

        /// <summary>
        /// Lazily yields one descriptor for each of the 13 keys the setters write, all with
        /// AddOrUpdate access.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The three enum-backed keys get an EnumValueInterpreter2 built from their enum type,
            // on top of the Integer storage type their setters produce.
            yield return new PropertyDescriptor("MpegAudioVersion", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(MpegAudioVersion)));
            yield return new PropertyDescriptor("Channel", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(MpegChannelMode)));
            yield return new PropertyDescriptor("Emphasis", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(MpegEmphasis)));
            yield return new PropertyDescriptor("Copyright", MetadataPropertyType.Boolean, PropertyAccessLevels.AddOrUpdate, Tags.Legal.Copyright);
            yield return new PropertyDescriptor("Bitrate", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Bitrate);
            yield return new PropertyDescriptor("Layer", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("HasCrc", MetadataPropertyType.Boolean, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("HeaderPosition", MetadataPropertyType.Long, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("Frequency", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            // PaddingBit is declared Integer and PrivateBit Boolean, matching the int and bool
            // their setters store.
            yield return new PropertyDescriptor("PaddingBit", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("PrivateBit", MetadataPropertyType.Boolean, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("Original", MetadataPropertyType.Boolean, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("ModeExtensionBits", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
        }
    }
}
