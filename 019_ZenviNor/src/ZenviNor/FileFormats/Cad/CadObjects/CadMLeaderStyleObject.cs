/*
 * Holds the settings of a multileader style as one CAD object, and every setting is a nullable
 * property that reads null until a value is assigned. Numeric settings live in plain value fields
 * that hold an in-band marker for "unset": short.MinValue, int.MinValue or NaN. Their properties
 * translate between that marker and null in both directions. Flags and strings sit in bool? and
 * string fields, so no translation is needed. Every property except MLeaderHandle carries an
 * attribute that pairs it with a CadEntityAttribute member, marks it Optional and names the
 * "AcDbMLeaderStyle" subclass. The constructor registers the type name through the base class, and
 * GetObjectType reports the matching object type.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// ComVisible(false) keeps this type out of COM type export, so it is reachable only from .NET
    /// code.
    /// </summary>
    [ComVisible(false)]
    public class CadMLeaderStyleObject : CadBaseObject
    {
        /// <summary>
        /// String fields such as this one start as null and are returned exactly as stored. Null
        /// therefore just means the setting was never assigned, and an empty string is kept as an
        /// ordinary value.
        /// </summary>
        private string leaderId;

        private string leaderStyleId;

        /// <summary>
        /// Flags use bool? directly, which gives three states: true, false, and null for unset.
        /// Their accessors need no marker mapping, unlike the numeric fields further down.
        /// </summary>
        private bool? enableLanding;

        private bool? enableDogleg;

        private string styleName;

        private string leaderLineTypeId;

        private string blockContentName;

        private string arrowheadId;

        private bool? enableFrameText;

        private bool? enableAnnotative;

        private string blockContentId;

        private bool? enableAnnotationScale;

        private bool? textDirectionNegative;

        private bool? enableOverallScale;

        private bool? enableUseDefaultContent;

        private bool? enableBlockUpdate;

        /// <summary>
        /// This is the only backing field whose public property has no Cad attribute on it.
        /// </summary>
        private string mLeaderHandle;

        /// <summary>
        /// -32768 is short.MinValue, the exact value the short properties' getters test for. Each
        /// short field starts there, so a freshly built style reports null for all of them.
        /// </summary>
        private short topTextAttachmentDirection = -32768;

        private short bottomTextAttachmentDirection = -32768;

        private short textAttachmentDirection = -32768;

        /// <summary>
        /// NaN marks an unset double. The getters test it with double.IsNaN, because an equality
        /// comparison against NaN is always false and would never detect it.
        /// </summary>
        private double overallScale = double.NaN;

        private double contentScale = double.NaN;

        private short blockAttributeIndex = -32768;

        private double textWidth = double.NaN;

        private double landingDistance = double.NaN;

        private double secondSegmentAngle = double.NaN;

        private double firstSegmentAngle = double.NaN;

        /// <summary>
        /// int.MinValue is the unset marker for the int-backed properties. For example,
        /// ArrowheadIndex reads null until a value is assigned.
        /// </summary>
        private int arrowheadIndex = int.MinValue;

        private double landingGap = double.NaN;

        private double textHeight = double.NaN;

        private int blockContentColor = int.MinValue;

        private short blockContentConnectionType = -32768;

        private short textAlignmentType = -32768;

        private short textAlignInIpe = -32768;

        private short textAngleType = -32768;

        private double blockAttributeWidth = double.NaN;

        private double blockContentRotation = double.NaN;

        private double arrowheadSize = double.NaN;

        private int textColor = int.MinValue;

        private int leaderLineColor = int.MinValue;

        private short textLeftAttachmentType = -32768;

        private double doglegLength = double.NaN;

        private double scaleFactor = double.NaN;

        /// <summary>
        /// Like the other int fields, this one starts at int.MinValue, so a new style reports no
        /// override flag value at all rather than zero.
        /// </summary>
        private int propertyOverrideFlag = int.MinValue;

        private short contentType = -32768;

        private short leaderLineWeight = -32768;

        private short leaderLineType = -32768;

        private short textAttachmentPoint = -32768;

        /// <summary>
        /// Returns a fixed object-type code that does not depend on any field, so every instance
        /// reports MLEADERSTYLE whatever its properties hold.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.MLEADERSTYLE;
        }

        /// <summary>
        /// Sets none of the properties; all of them stay at their unset markers or null until a
        /// caller assigns them.
        /// </summary>
        public CadMLeaderStyleObject()
        {
            // Hands the MLEADERSTYLE type-name constant to the base-class member fokl. This class
            // does nothing further with the name.
            fokl(CadObjectTypeName.MLEADERSTYLE);
        }

        /// <summary>
        /// The attribute ties this property to the CadEntityAttribute member it names, marks it
        /// Optional and gives the subclass string. Each property below repeats this pattern with
        /// its own member and a matching attribute kind: CadString, CadShort, CadInt, CadDouble or
        /// CadBool.
        /// </summary>
        [CadString(CadEntityAttribute.Cad005, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string LeaderId
        {
            get
            {
                return leaderId;
            }
            set
            {
                leaderId = value;
            }
        }

        /// <summary>
        /// Exposes the raw short field as short?. For example, setting 3 stores 3 and reads back 3,
        /// while setting null stores -32768 and reads back null.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad179, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TextAttachmentPoint
        {
            get
            {
                // Because the marker sits inside the short range, an explicit -32768 cannot be
                // held. Assigning short.MinValue reads back as null, exactly as if the property
                // had been cleared.
                if (textAttachmentPoint == short.MinValue)
                {
                    return null;
                }
                return textAttachmentPoint;
            }
            set
            {
                // The null-coalescing operator turns a null assignment into the marker, so
                // clearing a setting needs no separate method.
                textAttachmentPoint = value ?? short.MinValue;
            }
        }

        [CadShort(CadEntityAttribute.Cad170, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? LeaderLineType
        {
            get
            {
                if (leaderLineType == short.MinValue)
                {
                    return null;
                }
                return leaderLineType;
            }
            set
            {
                leaderLineType = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// Uses the same marker round trip as the other short properties. Any value from -32767 to
        /// 32767 is stored and read back unchanged, with no range check against valid weights.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad171, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? LeaderLineWeight
        {
            get
            {
                if (leaderLineWeight == short.MinValue)
                {
                    return null;
                }
                return leaderLineWeight;
            }
            set
            {
                leaderLineWeight = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// No check limits which numbers count as content types; any short other than the marker is
        /// kept and returned as given.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad172, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? ContentType
        {
            get
            {
                if (contentType == short.MinValue)
                {
                    return null;
                }
                return contentType;
            }
            set
            {
                contentType = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// The int version of the pattern stores null as int.MinValue. Any other int, including 0
        /// and negative numbers, is returned as set, and no bits are interpreted here.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public int? PropertyOverrideFlag
        {
            get
            {
                if (propertyOverrideFlag == int.MinValue)
                {
                    return null;
                }
                return propertyOverrideFlag;
            }
            set
            {
                propertyOverrideFlag = value ?? int.MinValue;
            }
        }

        /// <summary>
        /// Double properties store null as NaN. For example, setting 2.5 reads back 2.5, while
        /// setting null stores NaN and reads back null.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? ScaleFactor
        {
            get
            {
                // Any NaN reads back as null, including one produced by arithmetic such as 0.0/0.0
                // and then assigned. Positive and negative infinity pass this test and are
                // returned as they are.
                if (double.IsNaN(scaleFactor))
                {
                    return null;
                }
                return scaleFactor;
            }
            set
            {
                // Assigning double.NaN directly has the same effect as assigning null.
                scaleFactor = value ?? double.NaN;
            }
        }

        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? DoglegLength
        {
            get
            {
                if (double.IsNaN(doglegLength))
                {
                    return null;
                }
                return doglegLength;
            }
            set
            {
                doglegLength = value ?? double.NaN;
            }
        }

        /// <summary>
        /// Follows the same short marker mapping; the value is kept as a bare number, not as an
        /// enum.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad173, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TextLeftAttachmentType
        {
            get
            {
                if (textLeftAttachmentType == short.MinValue)
                {
                    return null;
                }
                return textLeftAttachmentType;
            }
            set
            {
                textLeftAttachmentType = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// Callers must use the property name as it is spelled here. It reads and writes
        /// leaderLineColor through the int marker, so a color value of int.MinValue cannot be
        /// stored.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public int? LeadeLineColor
        {
            get
            {
                if (leaderLineColor == int.MinValue)
                {
                    return null;
                }
                return leaderLineColor;
            }
            set
            {
                leaderLineColor = value ?? int.MinValue;
            }
        }

        /// <summary>
        /// A string passthrough with no conversion: whatever is assigned, null included, is
        /// returned unchanged, and the value is not checked against any object.
        /// </summary>
        [CadString(CadEntityAttribute.Cad342, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string LeaderStyleId
        {
            get
            {
                return leaderStyleId;
            }
            set
            {
                leaderStyleId = value;
            }
        }

        [CadInt(CadEntityAttribute.Cad092, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public int? TextColor
        {
            get
            {
                if (textColor == int.MinValue)
                {
                    return null;
                }
                return textColor;
            }
            set
            {
                textColor = value ?? int.MinValue;
            }
        }

        /// <summary>
        /// bool? passes straight through. Unlike the numeric properties, no assigned value is
        /// silently turned into null here.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad290, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableLanding
        {
            get
            {
                return enableLanding;
            }
            set
            {
                enableLanding = value;
            }
        }

        /// <summary>
        /// No positivity check is made, so zero or negative sizes are stored and returned; only NaN
        /// is treated as unset.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? ArrowheadSize
        {
            get
            {
                if (double.IsNaN(arrowheadSize))
                {
                    return null;
                }
                return arrowheadSize;
            }
            set
            {
                arrowheadSize = value ?? double.NaN;
            }
        }

        [CadBool(CadEntityAttribute.Cad291, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableDogleg
        {
            get
            {
                return enableDogleg;
            }
            set
            {
                enableDogleg = value;
            }
        }

        [CadDouble(CadEntityAttribute.Cad043, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? BlockContentRotation
        {
            get
            {
                if (double.IsNaN(blockContentRotation))
                {
                    return null;
                }
                return blockContentRotation;
            }
            set
            {
                blockContentRotation = value ?? double.NaN;
            }
        }

        /// <summary>
        /// The name is stored and returned unchanged; nothing here checks it for null, emptiness or
        /// uniqueness.
        /// </summary>
        [CadString(CadEntityAttribute.Cad003, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string StyleName
        {
            get
            {
                return styleName;
            }
            set
            {
                styleName = value;
            }
        }

        [CadString(CadEntityAttribute.Cad340, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string LeaderLineTypeId
        {
            get
            {
                return leaderLineTypeId;
            }
            set
            {
                leaderLineTypeId = value;
            }
        }

        /// <summary>
        /// Shares the NaN mapping; the width is kept exactly as assigned, with no rounding.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad044, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? BlockAttributeWidth
        {
            get
            {
                if (double.IsNaN(blockAttributeWidth))
                {
                    return null;
                }
                return blockAttributeWidth;
            }
            set
            {
                blockAttributeWidth = value ?? double.NaN;
            }
        }

        [CadString(CadEntityAttribute.Cad300, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string BlockContentName
        {
            get
            {
                return blockContentName;
            }
            set
            {
                blockContentName = value;
            }
        }

        [CadString(CadEntityAttribute.Cad341, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string ArrowheadId
        {
            get
            {
                return arrowheadId;
            }
            set
            {
                arrowheadId = value;
            }
        }

        /// <summary>
        /// Another short marker property; only -32768 is treated as unset.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad174, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TextAngleType
        {
            get
            {
                if (textAngleType == short.MinValue)
                {
                    return null;
                }
                return textAngleType;
            }
            set
            {
                textAngleType = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// The property spells IPE in capitals while its field uses textAlignInIpe; both refer to
        /// the same stored short.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad178, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TextAlignInIPE
        {
            get
            {
                if (textAlignInIpe == short.MinValue)
                {
                    return null;
                }
                return textAlignInIpe;
            }
            set
            {
                textAlignInIpe = value ?? short.MinValue;
            }
        }

        [CadShort(CadEntityAttribute.Cad175, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TextAlignmentType
        {
            get
            {
                if (textAlignmentType == short.MinValue)
                {
                    return null;
                }
                return textAlignmentType;
            }
            set
            {
                textAlignmentType = value ?? short.MinValue;
            }
        }

        [CadShort(CadEntityAttribute.Cad176, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? BlockContentConnectionType
        {
            get
            {
                if (blockContentConnectionType == short.MinValue)
                {
                    return null;
                }
                return blockContentConnectionType;
            }
            set
            {
                blockContentConnectionType = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// Stores the color as a plain int. Every value except int.MinValue round-trips, so
        /// negative numbers are kept too.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad093, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public int? BlockContentColor
        {
            get
            {
                if (blockContentColor == int.MinValue)
                {
                    return null;
                }
                return blockContentColor;
            }
            set
            {
                blockContentColor = value ?? int.MinValue;
            }
        }

        [CadDouble(CadEntityAttribute.Cad045, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? TextHeight
        {
            get
            {
                if (double.IsNaN(textHeight))
                {
                    return null;
                }
                return textHeight;
            }
            set
            {
                textHeight = value ?? double.NaN;
            }
        }

        [CadBool(CadEntityAttribute.Cad292, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableFrameText
        {
            get
            {
                return enableFrameText;
            }
            set
            {
                enableFrameText = value;
            }
        }

        [CadBool(CadEntityAttribute.Cad297, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableAnnotative
        {
            get
            {
                return enableAnnotative;
            }
            set
            {
                enableAnnotative = value;
            }
        }

        /// <summary>
        /// A gap of 0.0 is a real value and reads back as 0.0; only NaN is reported as unset.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad046, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? LandingGap
        {
            get
            {
                if (double.IsNaN(landingGap))
                {
                    return null;
                }
                return landingGap;
            }
            set
            {
                landingGap = value ?? double.NaN;
            }
        }

        /// <summary>
        /// Stores the string as given and resolves nothing; the value is just text to this class.
        /// </summary>
        [CadString(CadEntityAttribute.Cad343, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public string BlockContentId
        {
            get
            {
                return blockContentId;
            }
            set
            {
                blockContentId = value;
            }
        }

        [CadInt(CadEntityAttribute.Cad094, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public int? ArrowheadIndex
        {
            get
            {
                if (arrowheadIndex == int.MinValue)
                {
                    return null;
                }
                return arrowheadIndex;
            }
            set
            {
                arrowheadIndex = value ?? int.MinValue;
            }
        }

        /// <summary>
        /// The angle is kept exactly as assigned. No unit conversion or normalisation happens, so
        /// values above a full turn or below zero stay as they are.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad047, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? FirstSegmentAngle
        {
            get
            {
                if (double.IsNaN(firstSegmentAngle))
                {
                    return null;
                }
                return firstSegmentAngle;
            }
            set
            {
                firstSegmentAngle = value ?? double.NaN;
            }
        }

        /// <summary>
        /// Independent of FirstSegmentAngle: setting one angle never changes or clears the other.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad049, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? SecondSegmentAngle
        {
            get
            {
                if (double.IsNaN(secondSegmentAngle))
                {
                    return null;
                }
                return secondSegmentAngle;
            }
            set
            {
                secondSegmentAngle = value ?? double.NaN;
            }
        }

        [CadDouble(CadEntityAttribute.Cad140, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? LandingDistance
        {
            get
            {
                if (double.IsNaN(landingDistance))
                {
                    return null;
                }
                return landingDistance;
            }
            set
            {
                landingDistance = value ?? double.NaN;
            }
        }

        /// <summary>
        /// Three-state flag: null means unset here, which is distinct from false.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad293, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableAnnotationScale
        {
            get
            {
                return enableAnnotationScale;
            }
            set
            {
                enableAnnotationScale = value;
            }
        }

        [CadDouble(CadEntityAttribute.Cad141, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? TextWidth
        {
            get
            {
                if (double.IsNaN(textWidth))
                {
                    return null;
                }
                return textWidth;
            }
            set
            {
                textWidth = value ?? double.NaN;
            }
        }

        [CadBool(CadEntityAttribute.Cad294, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? TextDirectionNegative
        {
            get
            {
                return textDirectionNegative;
            }
            set
            {
                textDirectionNegative = value;
            }
        }

        /// <summary>
        /// Negative indexes other than -32768 are stored and returned; only the marker value reads
        /// back as null.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad177, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? BlockAttributeIndex
        {
            get
            {
                if (blockAttributeIndex == short.MinValue)
                {
                    return null;
                }
                return blockAttributeIndex;
            }
            set
            {
                blockAttributeIndex = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// Uses the same NaN round trip as OverallScale but a separate field, so the two scales
        /// never affect each other.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad142, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? ContentScale
        {
            get
            {
                if (double.IsNaN(contentScale))
                {
                    return null;
                }
                return contentScale;
            }
            set
            {
                contentScale = value ?? double.NaN;
            }
        }

        [CadBool(CadEntityAttribute.Cad295, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableOverallScale
        {
            get
            {
                return enableOverallScale;
            }
            set
            {
                enableOverallScale = value;
            }
        }

        [CadBool(CadEntityAttribute.Cad296, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableUseDefaultContent
        {
            get
            {
                return enableUseDefaultContent;
            }
            set
            {
                enableUseDefaultContent = value;
            }
        }

        /// <summary>
        /// Only the marker mapping is applied, so a zero or negative scale is kept as assigned.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad143, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public double? OverallScale
        {
            get
            {
                if (double.IsNaN(overallScale))
                {
                    return null;
                }
                return overallScale;
            }
            set
            {
                overallScale = value ?? double.NaN;
            }
        }

        /// <summary>
        /// This and the two properties after it share the short marker pattern but have separate
        /// fields, so unsetting one leaves the others as they were.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad271, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TextAttachmentDirection
        {
            get
            {
                if (textAttachmentDirection == short.MinValue)
                {
                    return null;
                }
                return textAttachmentDirection;
            }
            set
            {
                textAttachmentDirection = value ?? short.MinValue;
            }
        }

        [CadShort(CadEntityAttribute.Cad272, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? BottomTextAttachmentDirection
        {
            get
            {
                if (bottomTextAttachmentDirection == short.MinValue)
                {
                    return null;
                }
                return bottomTextAttachmentDirection;
            }
            set
            {
                bottomTextAttachmentDirection = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// Reads null until assigned, just like BottomTextAttachmentDirection and
        /// TextAttachmentDirection, since all three fields start at -32768.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad273, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public short? TopTextAttachmentDirection
        {
            get
            {
                if (topTextAttachmentDirection == short.MinValue)
                {
                    return null;
                }
                return topTextAttachmentDirection;
            }
            set
            {
                topTextAttachmentDirection = value ?? short.MinValue;
            }
        }

        /// <summary>
        /// Plain bool? passthrough; null remains the unset state.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad298, CadParameterType.Optional, "AcDbMLeaderStyle")]
        public bool? EnableBlockUpdate
        {
            get
            {
                return enableBlockUpdate;
            }
            set
            {
                enableBlockUpdate = value;
            }
        }

        /// <summary>
        /// Unlike every other property here, this one carries no Cad attribute. It stores and
        /// returns the handle string unchanged.
        /// </summary>
        public string MLeaderHandle
        {
            get
            {
                return mLeaderHandle;
            }
            set
            {
                mLeaderHandle = value;
            }
        }
    }
}
