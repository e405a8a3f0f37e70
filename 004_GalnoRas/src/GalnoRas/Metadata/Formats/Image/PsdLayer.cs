using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents PSD image layer.
    /// </summary>
    [ComVisible(false)]
    public sealed class PsdLayer : CustomPackage
    {
        /// <summary>
        /// Gets the value indicating how many bits per pixel.
        /// </summary>
        public Int32 BitsPerPixel { get { return this.GetValue("BitsPerPixel").ToStruct<Int32>(0); } }
        internal void SetBitsPerPixel(Int32 value) { this.SetValue("BitsPerPixel", value); }

        /// <summary>
        /// Gets the value indicating the number of channels per pixel.
        /// </summary>
        public UInt16 ChannelCount { get { return (UInt16)this.GetValue("ChannelCount").ToStruct<Int32>(0); } }
        /// <summary>
        /// Widened to Int32 like every number here; the getter narrows it back, and since the
        /// setter only accepts UInt16 the round trip is exact.
        /// </summary>
        internal void SetChannelCount(UInt16 value) { this.SetValue("ChannelCount", (Int32)value); }

        /// <summary>
        /// Gets the value indicating if the layer is visible, a group membership etc.
        /// </summary>
        public PsdLayerFlags Flags { get { return (PsdLayerFlags)(Byte)this.GetValue("Flags").ToStruct<Int32>(0); } }
        /// <summary>
        /// Flags pass through Byte in both directions, so only the low eight bits of a
        /// PsdLayerFlags value survive the round trip.
        /// </summary>
        internal void SetFlags(PsdLayerFlags value) { this.SetValue("Flags", (Int32)(Byte)value); }

        /// <summary>
        /// Gets the length of the layer frame data subsection in bytes.
        /// </summary>
        public Int32 Length { get { return this.GetValue("Length").ToStruct<Int32>(0); } }
        internal void SetLength(Int32 value) { this.SetValue("Length", value); }

        /// <summary>
        /// Gets the opacity.
        /// </summary>
        public Byte Opacity { get { return (Byte)this.GetValue("Opacity").ToStruct<Int32>(0); } }
        /// <summary>
        /// Opacity is a Byte, so it stays within 0 to 255 after the Int32 round trip.
        /// </summary>
        internal void SetOpacity(Byte value) { this.SetValue("Opacity", (Int32)value); }

        /// <summary>
        /// Gets the top of layer coordinate.
        /// </summary>
        public Int32 Top { get { return this.GetValue("Top").ToStruct<Int32>(0); } }
        internal void SetTop(Int32 value) { this.SetValue("Top", value); }

        /// <summary>
        /// Gets the left of layer coordinate.
        /// </summary>
        public Int32 Left { get { return this.GetValue("Left").ToStruct<Int32>(0); } }
        internal void SetLeft(Int32 value) { this.SetValue("Left", value); }

        /// <summary>
        /// Gets the bottom of layer coordinate.
        /// </summary>
        public Int32 Bottom { get { return this.GetValue("Bottom").ToStruct<Int32>(0); } }
        internal void SetBottom(Int32 value) { this.SetValue("Bottom", value); }

        /// <summary>
        /// Gets the right of layer coordinate.
        /// </summary>
        public Int32 Right { get { return this.GetValue("Right").ToStruct<Int32>(0); } }
        internal void SetRight(Int32 value) { this.SetValue("Right", value); }

        /// <summary>
        /// Gets the height of layer.
        /// </summary>
        public Int32 Height { get { return this.GetValue("Height").ToStruct<Int32>(0); } }
        /// <summary>
        /// Height and Width are set on their own; nothing here derives them from Top, Left, Bottom
        /// and Right.
        /// </summary>
        internal void SetHeight(Int32 value) { this.SetValue("Height", value); }

        /// <summary>
        /// Gets the width of layer.
        /// </summary>
        public Int32 Width { get { return this.GetValue("Width").ToStruct<Int32>(0); } }
        internal void SetWidth(Int32 value) { this.SetValue("Width", value); }

        /// <summary>
        /// Gets the name of layer.
        /// </summary>
        public string Name { get { return this.GetValue("LayerName").ToClass<string>(); } }
        /// <summary>
        /// Stored under "LayerName", not "Name", so a lookup by property name must use that key.
        /// </summary>
        internal void SetName(string value) { this.SetValue("LayerName", (object)value); }
        #region IEnumerable
        /// <summary>
        /// Only Flags and BitsPerPixel are described, both read-only. Their names must match the
        /// keys written by SetFlags and SetBitsPerPixel. The interpreter presents the stored Flags
        /// integer by its PsdLayerFlags names.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Flags", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(PsdLayerFlags)));
            yield return new PropertyDescriptor("BitsPerPixel", MetadataPropertyType.Integer, PropertyAccessLevels.Read, Tags.PropertyType.Bitrate);
        }
        #endregion
    }
}
