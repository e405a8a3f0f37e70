using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents Matroska tag.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaTag : MatroskaBasePackage
    {
        #region Properties
        /// <summary>
        /// Gets a number to indicate the logical level of the target.
        /// </summary>
        public MatroskaTargetTypeValue TargetTypeValue { get { return (MatroskaTargetTypeValue)(uint)GetValue("TargetTypeValue").ToStruct<long>(50L); } }

        /// <summary>
        /// Gets an informational string that can be used to display the logical level of the target.
        /// </summary>
        public string TargetType { get { return GetValue("TargetType").ToClass<string>(); } }

        /// <summary>
        /// Gets a unique ID to identify the track(s) the tag belongs to.
        /// </summary>
        public ulong TagTrackUid { get { return (ulong)GetValue("TagTrackUID").ToStruct<long>(0L); } }

        /// <summary>
        /// Gets a simple tag.
        /// </summary>
        public MatroskaSimpleTag SimpleTags { get { return GetValue("SimpleTags").ToClass<MatroskaSimpleTag>(); } }
        #endregion

        #region Methods
        /// <summary>
        /// Holds one MatroskaSimpleTag, not an array. It is stored under the key the SimpleTags
        /// getter reads.
        /// </summary>
        internal void SetSimpleTags(MatroskaSimpleTag value)
        {
            SetValue("SimpleTags", value);
        }

        /// <summary>
        /// Only TargetTypeValue gets a descriptor. Its getter defaults to 50 when absent and
        /// narrows the stored long to uint before the enum cast. TagTrackUid defaults to 0.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("TargetTypeValue", MetadataPropertyType.Long, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(MatroskaTargetTypeValue), EnumValueInterpreter2.ValueInterpreterKind.Numeric));
        }
        #endregion
    }
}
