/*
 * Exposes the fields of an AVI main header as typed, read-only public properties backed by the
 * keyed value store inherited from CustomPackage. The constructor copies each value out of a
 * RawAviHeader through the internal setters, which store it under a "dw"-prefixed key. Each getter
 * reads the same key back and converts it with ToStruct(0). FetchKnownPropertyDescriptors declares
 * the same ten keys, so any key string changed in one place must be changed in the setter, the
 * getter and the descriptor together.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public sealed class AviHeader : CustomPackage
    {
        /// <summary>
        /// Passes MetadataType.Avi to the base. The raw chunk is only read here, and its values are
        /// copied into this package's own store.
        /// </summary>
        internal AviHeader(RawAviHeader aviMainHeaderChunk)
            : base(MetadataType.Avi)
        {
            // A null chunk skips all copying, leaving the package with only what the base
            // constructor set up.
            if (aviMainHeaderChunk == null)
                return;
            SetMicroSecPerFrame(aviMainHeaderChunk.GetMicroSecPerFrame());
            SetMaxBytesPerSec(aviMainHeaderChunk.GetMaxBytesPerSec());
            SetPaddingGranularity(aviMainHeaderChunk.GetPaddingGranularity());
            SetTotalFrames(aviMainHeaderChunk.GetTotalFrames());
            SetInitialFrames(aviMainHeaderChunk.GetInitialFrames());
            SetStreams(aviMainHeaderChunk.GetStreams());
            SetSuggestedBufferSize(aviMainHeaderChunk.GetSuggestedBufferSize());
            SetWidth(aviMainHeaderChunk.GetWidth());
            SetHeight(aviMainHeaderChunk.GetHeight());
            // dwFlags has no internal setter, so it is stored directly. The AviHeaderFlags getter
            // casts the stored int back to the enum.
            SetValue("dwFlags", aviMainHeaderChunk.GetFlags());
        }

        public int MicroSecPerFrame
        {
            // Reads the key written by SetMicroSecPerFrame. Every int getter below follows the
            // same read-and-convert pattern with a 0 argument.
            get { return GetValue("dwMicroSecPerFrame").ToStruct(0); }
        }

        internal void SetMicroSecPerFrame(int value)
        {
            SetValue("dwMicroSecPerFrame", value);
        }

        public int MaxBytesPerSec
        {
            get { return GetValue("dwMaxBytesPerSec").ToStruct(0); }
        }

        internal void SetMaxBytesPerSec(int value)
        {
            SetValue("dwMaxBytesPerSec", value);
        }

        public int PaddingGranularity
        {
            get { return GetValue("dwPaddingGranularity").ToStruct(0); }
        }

        internal void SetPaddingGranularity(int value)
        {
            SetValue("dwPaddingGranularity", value);
        }

        public AviHeaderFlags AviHeaderFlags
        {
            // Only a plain int cast turns the stored value into AviHeaderFlags. Named rendering of
            // the flags comes from the EnumValueInterpreter2 attached to the "dwFlags" descriptor.
            get { return (AviHeaderFlags)GetValue("dwFlags").ToStruct(0); }
        }

        public int TotalFrames
        {
            get { return GetValue("dwTotalFrames").ToStruct(0); }
        }

        internal void SetTotalFrames(int value)
        {
            SetValue("dwTotalFrames", value);
        }

        public int InitialFrames
        {
            get { return GetValue("dwInitialFrames").ToStruct(0); }
        }

        internal void SetInitialFrames(int value)
        {
            SetValue("dwInitialFrames", value);
        }

        public int Streams
        {
            get { return GetValue("dwStreams").ToStruct(0); }
        }

        internal void SetStreams(int value)
        {
            SetValue("dwStreams", value);
        }

        public int SuggestedBufferSize
        {
            get { return GetValue("dwSuggestedBufferSize").ToStruct(0); }
        }

        internal void SetSuggestedBufferSize(int value)
        {
            SetValue("dwSuggestedBufferSize", value);
        }

        public int Width
        {
            get { return GetValue("dwWidth").ToStruct(0); }
        }

        internal void SetWidth(int value)
        {
            SetValue("dwWidth", value);
        }

        public int Height
        {
            get { return GetValue("dwHeight").ToStruct(0); }
        }

        internal void SetHeight(int value)
        {
            SetValue("dwHeight", value);
        }

        /// <summary>
        /// Declares each header key as an Integer property with AddOrUpdate access. Only "dwHeight"
        /// and "dwWidth" carry the Measure tag, and only "dwFlags" gets an enum interpreter. The
        /// keys are yielded in a different order from the constructor's writes.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("dwFlags", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(AviHeaderFlags)));
            yield return new PropertyDescriptor("dwHeight", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tagging.Tags.PropertyType.Measure);
            yield return new PropertyDescriptor("dwWidth", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tagging.Tags.PropertyType.Measure);
            yield return new PropertyDescriptor("dwMicroSecPerFrame", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("dwMaxBytesPerSec", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("dwPaddingGranularity", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("dwTotalFrames", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("dwInitialFrames", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("dwStreams", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("dwSuggestedBufferSize", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
        }
    }
}
