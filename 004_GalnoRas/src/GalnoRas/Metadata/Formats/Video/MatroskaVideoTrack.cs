using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents a Matroska TrackEntry element used to describe a Matroska video track.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaVideoTrack : MatroskaTrack
    {
        #region Properties declaration

        /// <summary>
        /// Applies to all the video frames of the track with interlaced content.
        /// It offers the choice between a few algorithms that have the player choose how the fields are ordered while playing the video.
        /// Other structures should be considered for more advanced deinterlacing.
        /// </summary>
        public MatroskaVideoFlagInterlaced FlagInterlaced
        {
            get
            {
                // When the element is absent this falls back to 0 rather than null, so a missing
                // flag and an explicit 0 read the same.
                return (MatroskaVideoFlagInterlaced)this.GetValue("FlagInterlaced").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Declares field ordering of video frames in the track.
        /// </summary>
        public MatroskaVideoFieldOrder FieldOrder
        {
            get
            {
                // When the element is absent the stored default is 2, not 0, so an unset field
                // order never reads as the enum's zero member.
                return (MatroskaVideoFieldOrder)this.GetValue("FieldOrder").ToStruct<long>(2L);
            }
        }

        /// <summary>
        /// Stereo-3D video mode.
        /// </summary>
        public MatroskaVideoStereoMode? StereoMode
        {
            get
            {
                // Has no default, so this is null when the element is absent and callers must
                // handle a missing stereo mode.
                return (MatroskaVideoStereoMode?)this.GetValue("StereoMode").ToStruct<long>();
            }
        }

        /// <summary>
        /// Declares if the video has an alpha channel.
        /// </summary>
        public ulong? AlphaMode
        {
            get
            {
                // Null when the element is absent; there is no fallback value.
                return (ulong?)this.GetValue("AlphaMode").ToStruct<long>();
            }
        }


        /// <summary>
        /// Width (in pixels) of the video data.This does not take into consideration pixel related modifications such as cropping or display size.
        /// </summary>
        public ulong PixelWidth
        {
            get
            {
                // A missing element reads as 0.
                return (ulong)this.GetValue("PixelWidth").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Height (in pixels) of the video data.This does not take into consideration pixel related modifications such as cropping or display size.
        /// </summary>
        public ulong PixelHeight
        {
            get
            {
                return (ulong)this.GetValue("PixelHeight").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Number of pixels to remove at the bottom of the image.
        /// </summary>
        public ulong PixelCropBottom
        {
            get
            {
                // All four crop values read as 0 when absent, so an uncropped track subtracts
                // nothing in the display fallbacks.
                return (ulong)this.GetValue("PixelCropBottom").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Number of pixels to remove at the top of the image.
        /// </summary>
        public ulong PixelCropTop
        {
            get
            {
                return (ulong)this.GetValue("PixelCropTop").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Number of pixels to remove at the left of the image.
        /// </summary>
        public ulong PixelCropLeft
        {
            get
            {
                return (ulong)this.GetValue("PixelCropLeft").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Number of pixels to remove at the right of the image.
        /// </summary>
        public ulong PixelCropRight
        {
            get
            {
                return (ulong)this.GetValue("PixelCropRight").ToStruct<long>(0L);
            }
        }

        /// <summary>
        /// Width of the video frames to display.Applies to the video frame after cropping (PixelCrop* elements).
        /// </summary>
        public ulong? DisplayWidth
        {
            get
            {
                // A stored width always wins. Otherwise it is derived only when the unit is
                // DisplayPixels, e.g. 1920 - 8 - 8 = 1904; any other unit yields null because
                // pixel counts do not convert to it.
                return (ulong?)this.GetValue("DisplayWidth").ToStruct<long>() ??
                    ((DisplayUnit == MatroskaVideoDisplayUnit.DisplayPixels)
                        ? PixelWidth - PixelCropLeft - PixelCropRight
                        : (ulong?)null);
            }
        }

        /// <summary>
        /// Height of the video frames to display.Applies to the video frame after cropping (PixelCrop* elements).
        /// </summary>
        public ulong? DisplayHeight
        {
            get
            {
                // Same rule as DisplayWidth, using top and bottom crops, e.g. 1080 - 4 - 4 = 1072.
                return (ulong?)this.GetValue("DisplayHeight").ToStruct<long>() ??
                    ((DisplayUnit == MatroskaVideoDisplayUnit.DisplayPixels)
                        ? PixelHeight - PixelCropTop - PixelCropBottom
                        : (ulong?)null);
            }
        }

        /// <summary>
        /// Type of the unit for DisplayWidth / DisplayHeight.
        /// </summary>
        public MatroskaVideoDisplayUnit DisplayUnit
        {
            get
            {
                // A missing unit reads as value 0, which decides whether the display size
                // fallbacks apply.
                return (MatroskaVideoDisplayUnit)this.GetValue("DisplayUnit").ToStruct<long>(0L);
            }
        }

        #endregion

        #region GetUntaggedDescriptors

        /// <summary>
        /// Yields the base track descriptors first, then the video ones. Crop values and AlphaMode
        /// get no descriptor here, so they are not listed among these descriptors.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            foreach (PropertyDescriptor baseDescriptor in base.FetchKnownPropertyDescriptors())
            {
                yield return baseDescriptor;
            }
            // Enum-backed values are stored as Long and exposed by member name; all are read-only.
            yield return new PropertyDescriptor("FlagInterlaced", MetadataPropertyType.Long, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(MatroskaVideoFlagInterlaced), EnumValueInterpreter2.ValueInterpreterKind.Name));

            yield return new PropertyDescriptor("FieldOrder", MetadataPropertyType.Long, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(MatroskaVideoFieldOrder), EnumValueInterpreter2.ValueInterpreterKind.Name));
            yield return new PropertyDescriptor("StereoMode", MetadataPropertyType.Long, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(MatroskaVideoStereoMode), EnumValueInterpreter2.ValueInterpreterKind.Name));
            yield return new PropertyDescriptor("DisplayUnit", MetadataPropertyType.Long, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(MatroskaVideoDisplayUnit), EnumValueInterpreter2.ValueInterpreterKind.Name));

            // Display and pixel sizes carry the Measure tag so they can be selected as
            // measurements.
            yield return new PropertyDescriptor("DisplayWidth", MetadataPropertyType.Long, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Measure });
            yield return new PropertyDescriptor("DisplayHeight", MetadataPropertyType.Long, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Measure });

            yield return new PropertyDescriptor("PixelWidth", MetadataPropertyType.Long, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Measure });
            yield return new PropertyDescriptor("PixelHeight", MetadataPropertyType.Long, PropertyAccessLevels.Read, new PropertyTag[] { Tags.PropertyType.Measure });
        }

        #endregion
    }
}
