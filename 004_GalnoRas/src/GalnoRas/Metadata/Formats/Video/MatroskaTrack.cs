using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents Matroska track.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaTrack : MatroskaBasePackage
    {
        #region Properties
        /// <summary>
        /// Gets the track number as used in the Block Header.
        /// </summary>
        public UInt64 TrackNumber { get { return (UInt64)GetValue("TrackNumber").ToStruct<long>(0L); } }

        /// <summary>
        /// Gets a unique ID to identify the Track.
        /// </summary>
        public UInt64 TrackUid { get { return (UInt64)GetValue("TrackUID").ToStruct<long>(0L); } }

        /// <summary>
        /// Gets the type of the Track.
        /// </summary>
        public MatroskaTrackType TrackType { get { return (MatroskaTrackType)(byte)GetValue("TrackType").ToStruct<long>(0); } }

        /// <summary>
        /// Gets a value indicating whether the track should be used when recreating a new presentation.
        /// </summary>
        public bool FlagEnabled { get { return GetValue("FlagEnabled").ToStruct(1L) > 0; } }

        /// <summary>
        /// Gets number of nanoseconds (not scaled per Timecode Scale) that each frame should be visible.
        /// </summary>
        public UInt64? DefaultDuration { get { var value = GetValue("DefaultDuration").ToStruct<long>(); return value.HasValue ? (UInt64?)value : null; } }

        /// <summary>
        /// Gets a human-readable track name.
        /// </summary>
        public string Name { get { return GetValue("Name").ToClass<string>(); } }

        /// <summary>
        /// Gets the language of the track.
        /// </summary>
        public string Language { get { var result = GetValue("Language").ToClass<string>(); return result != null ? result : "eng"; } }

        /// <summary>
        /// Gets ietf.
        /// </summary>
        public string LanguageIetf { get { return GetValue("LanguageIETF").ToClass<string>(); } }

        /// <summary>
        ///  Gets CodedId.
        /// </summary>
        public string CodecID { get { return GetValue("CodecID").ToClass<string>(); } }

        /// <summary>
        /// Gets CodedName.
        /// </summary>
        public string CodecName { get { return GetValue("CodecName").ToClass<string>(); } }
        #endregion

        #region Methods
        /// <summary>
        /// Getter defaults: TrackType 0, FlagEnabled true (stored default 1, and any positive value
        /// counts), Language "eng". UIDs and TrackNumber are stored as long and cast to UInt64, so
        /// a negative stored value wraps to a large unsigned one.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Exposed as Long but interpreted numerically through MatroskaTrackType. The getter
            // narrows the long to byte, so only the low 8 bits survive: 0x102 reads as 2.
            yield return new PropertyDescriptor("TrackType", MetadataPropertyType.Long, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(MatroskaTrackType), EnumValueInterpreter2.ValueInterpreterKind.Numeric));
        }
        #endregion
    }
}
