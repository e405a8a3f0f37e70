using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents Matroska segment.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaSegment : MatroskaBasePackage
    {
        #region Properties
        /// <summary>
        /// Gets UUID.
        /// </summary>
        public byte[] SegmentUid { get { return GetValue("SegmentUID").ToArray<byte>(); } }

        /// <summary>
        /// Gets filename.
        /// </summary>
        public string SegmentFilename { get { return GetValue("SegmentFilename").ToClass<string>(); } }

        /// <summary>
        /// Gets ticks duration.
        /// </summary>
        public UInt64 TimecodeScale { get { return (UInt64)GetValue("TimestampScale").ToStruct(1000000L); } }

        /// <summary>
        /// Gets duration.
        /// </summary>
        public double? Duration { get { return GetValue("Duration").ToStruct<double>(); } }

        /// <summary>
        /// Gets date.
        /// </summary>
        public DateTime? DateUtc { get { return GetValue("DateUTC").ToStruct<DateTime>(); } }

        /// <summary>
        /// Gets title.
        /// </summary>
        public string Title { get { return GetValue("Title").ToClass<string>(); } }

        /// <summary>
        /// Gets muxing application.
        /// </summary>
        public string MuxingApp { get { return GetValue("MuxingApp").ToClass<string>(); } }

        /// <summary>
        /// Gets writing application.
        /// </summary>
        public string WritingApp { get { return GetValue("WritingApp").ToClass<string>(); } }

        /// <summary>
        /// Gets duration in TimeStamp.
        /// </summary>
        public TimeSpan? ScaledDuration
        {
            // The value is stored under "TimestampScale". When it is absent, TimecodeScale falls
            // back to 1000000.
            get
            {
                var duration = Duration;
                // Duration is a double cast to ulong before scaling, so the fraction is dropped
                // (1500.7 becomes 1500). A missing Duration yields null rather than zero.
                return duration == null ? (TimeSpan?)null : TimeUtil.ConvertToTimeSpan((ulong)duration.Value, TimecodeScale);
            }
        }
        #endregion
    }
}
