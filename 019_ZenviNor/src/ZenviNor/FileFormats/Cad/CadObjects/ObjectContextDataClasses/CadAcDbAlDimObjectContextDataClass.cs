/*
 * Holds the optional values of an aligned dimension's object context data as a flat set of
 * properties, each tagged with a Cad attribute that gives an entity code, marks it Optional and
 * names a subclass string. Double and short values live in non-nullable fields that use a sentinel
 * (NaN or short.MinValue) for "not set" and are exposed as nullable, so an unset value reads back
 * as null. Bool and string values are stored directly and use null itself as "not set". No
 * property reads or changes another, so callers may set them in any order once the constructor has
 * registered the object name.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextDataClasses
{
    /// <summary>
    /// Class AcDbAlDimObjectContextData.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcDbAlDimObjectContextDataClass : CadAcDbObjectContextData
    {
        /// <summary>
        /// NaN is the "not set" marker for every double-backed field: setters turn null into NaN
        /// and getters turn NaN back into null.
        /// </summary>
        private double itemDefinitionPoint1XValue = double.NaN;
        private double itemDefinitionPoint2XValue = double.NaN;
        private double itemDefinitionPoint4XValue = double.NaN;
        /// <summary>
        /// short.MinValue (-32768) is the "not set" marker for the short-backed fields, so a stored
        /// -32768 cannot be told apart from an unset value and reads back as null.
        /// </summary>
        private short itemDefinitionPointRefPoint = short.MinValue;
        private short itemTextPositionComputed = short.MinValue;
        private short itemLineSpaceStyle = short.MinValue;
        private double itemLineSpaceFactor = double.NaN;
        private double itemTextRotation = double.NaN;
        private double itemDistanceToCenter = double.NaN;
        /// <summary>
        /// The string and bool? fields need no sentinel, because their default null already means
        /// "not set".
        /// </summary>
        private string scaleHandle;
        private string dimensionBlockName;
        private bool? itemExtLineFixedLenge;
        private bool? itemExtLineisRelative;
        private bool? itemTextMovedDim;
        private bool? itemExtLineFixedOffset;
        private bool? itemTextUserDefinedLocation;
        private bool? itemMeasurementInvalid;
        private bool? itemIsReallyLocked;
        private bool? itemBaseDimIsDirty;
        /// <summary>
        /// Only the object name is set here; every other field keeps its initializer, so each
        /// property reads null on a new instance.
        /// </summary>
        public CadAcDbAlDimObjectContextDataClass()
        {
            SetObjectName(CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS);
        }

        /// <summary>
        /// ScaleHandle is the only property tagged with the AcDbAnnotScaleObjectContextData
        /// subclass string; the following properties use AcDbDimensionObjectContextData, and the
        /// last three use AcDbAlignedDimensionObjectContextData.
        /// </summary>
        [CadString(CadEntityAttribute.Cad340, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData")]
        internal string ScaleHandle
        {
            get
            {
                return scaleHandle;
            }

            set
            {
                scaleHandle = value;
            }
        }

        [CadString(CadEntityAttribute.Cad002, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal string DimensionBlockName
        {
            get
            {
                return dimensionBlockName;
            }

            set
            {
                dimensionBlockName = value;
            }
        }

        /// <summary>
        /// Bool properties pass the value through unchanged, so null, true and false are all kept
        /// as given.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad293, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? ExtLineFixedLenghtFlag
        {
            get
            {
                return itemExtLineFixedLenge;
            }

            set
            {
                itemExtLineFixedLenge = value;
            }
        }

        [CadDouble(CadEntityAttribute.Cad010, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal double? DimLineDistanceFactor
        {
            get
            {
                // Example: setting 2.5 stores 2.5 and reads back 2.5, while setting null stores
                // NaN and reads back null; assigning double.NaN directly also reads back as null.
                return double.IsNaN(itemDistanceToCenter) ? (double?)null : itemDistanceToCenter;
            }

            set
            {
                // GetValueOrDefault(double.NaN) writes the sentinel when the value is null, so the
                // field never holds a null.
                itemDistanceToCenter = value.GetValueOrDefault(double.NaN);
            }
        }

        [CadDouble(CadEntityAttribute.Cad020, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal double? TextRotation
        {
            get
            {
                return double.IsNaN(itemTextRotation) ? (double?)null : itemTextRotation;
            }

            set
            {
                itemTextRotation = value.GetValueOrDefault(double.NaN);
            }
        }

        [CadBool(CadEntityAttribute.Cad294, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? ExtLineRelativeFlag
        {
            get
            {
                return itemExtLineisRelative;
            }

            set
            {
                itemExtLineisRelative = value;
            }
        }

        [CadDouble(CadEntityAttribute.Cad140, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal double? MeasuredValue
        {
            get
            {
                // MeasuredValue is backed by the field named itemDefinitionPoint1XValue, so a
                // change to either accessor must keep using that same field.
                return double.IsNaN(itemDefinitionPoint1XValue) ? (double?)null : itemDefinitionPoint1XValue;
            }

            set
            {
                itemDefinitionPoint1XValue = value.GetValueOrDefault(double.NaN);
            }
        }

        [CadBool(CadEntityAttribute.Cad298, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? TextMovedDimFlag
        {
            get
            {
                return itemTextMovedDim;
            }

            set
            {
                itemTextMovedDim = value;
            }
        }

        [CadBool(CadEntityAttribute.Cad291, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? ExtLineFixedOffsetFlag
        {
            get
            {
                return itemExtLineFixedOffset;
            }

            set
            {
                itemExtLineFixedOffset = value;
            }
        }

        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal short? DefPointTextPosition
        {
            get
            {
                // The local always holds short.MinValue, so this getter returns null exactly when
                // the field holds the sentinel, the same rule as the other short properties.
                var itemTextAttachment = short.MinValue;
                // Example: after setting 3 the getter returns 3; after setting null the field
                // holds -32768 and the getter returns null.
                return itemTextAttachment == itemDefinitionPointRefPoint ? (short?)null : itemDefinitionPointRefPoint;
            }

            set
            {
                itemDefinitionPointRefPoint = value.GetValueOrDefault(short.MinValue);
            }
        }

        [CadBool(CadEntityAttribute.Cad292, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? UserDefinedLocationFlag
        {
            get
            {
                return itemTextUserDefinedLocation;
            }

            set
            {
                itemTextUserDefinedLocation = value;
            }
        }

        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal short? TextPositionComputed
        {
            get
            {
                // The comparison is written with the constant first, but it has the same effect as
                // the check in DefPointTextPosition.
                return short.MinValue == itemTextPositionComputed ? (short?)null : itemTextPositionComputed;
            }

            set
            {
                // A null value stores short.MinValue, so it reads back as null.
                itemTextPositionComputed = value.GetValueOrDefault(short.MinValue);
            }
        }

        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal short? TextLineSpacingStyle
        {
            get
            {
                return short.MinValue == itemLineSpaceStyle ? (short?)null : itemLineSpaceStyle;
            }

            set
            {
                itemLineSpaceStyle = value.GetValueOrDefault(short.MinValue);
            }
        }

        [CadBool(CadEntityAttribute.Cad295, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? MeasurementInvalidFlag
        {
            get
            {
                return itemMeasurementInvalid;
            }

            set
            {
                itemMeasurementInvalid = value;
            }
        }

        [CadBool(CadEntityAttribute.Cad296, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? IsReallyLockedFlag
        {
            get
            {
                return itemIsReallyLocked;
            }

            set
            {
                itemIsReallyLocked = value;
            }
        }

        [CadBool(CadEntityAttribute.Cad297, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal bool? BaseDimIsDirtyFlag
        {
            get
            {
                return itemBaseDimIsDirty;
            }

            set
            {
                itemBaseDimIsDirty = value;
            }
        }

        /// <summary>
        /// The three properties below share the AcDbAlignedDimensionObjectContextData subclass
        /// string and the same NaN-to-null rule as the other doubles.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad011, CadParameterType.Optional, "AcDbAlignedDimensionObjectContextData")]
        internal double? DefPoint3_MLeaderComb
        {
            get
            {
                // The value is stored in the field named itemDefinitionPoint2XValue.
                return double.IsNaN(itemDefinitionPoint2XValue) ? (double?)null : itemDefinitionPoint2XValue;
            }

            set
            {
                itemDefinitionPoint2XValue = value.GetValueOrDefault(double.NaN);
            }
        }

        [CadDouble(CadEntityAttribute.Cad021, CadParameterType.Optional, "AcDbAlignedDimensionObjectContextData")]
        internal double? TextRotPlusCenteredTxt
        {
            get
            {
                // The value is stored in the field named itemDefinitionPoint4XValue.
                return double.IsNaN(itemDefinitionPoint4XValue) ? (double?)null : itemDefinitionPoint4XValue;
            }

            set
            {
                itemDefinitionPoint4XValue = value.GetValueOrDefault(double.NaN);
            }
        }

        [CadDouble(CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbAlignedDimensionObjectContextData")]
        internal double? LineSpaceFactor1_LineSpacingFactor01
        {
            get
            {
                // The value is stored in itemLineSpaceFactor, which is separate from the
                // short-backed TextLineSpacingStyle.
                return double.IsNaN(itemLineSpaceFactor) ? (double?)null : itemLineSpaceFactor;
            }

            set
            {
                itemLineSpaceFactor = value.GetValueOrDefault(double.NaN);
            }
        }
    }
}
