/*
 * Holds the data of an arc length dimension entity on top of the shared fields in
 * CadDimensionBase: a point on the dimension arc, two extension line points, the arc center, a
 * partial flag, start and end angles, a leader flag and two leader points. Each public property
 * carries an attribute that names the group codes it maps to, marks it as MustHave and ties it to
 * the AcDbArcDimension subclass marker. The class does no geometry of its own. It only stores
 * values, reports its entity and object type, and copies its state from another instance.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    [ComVisible(false)]
    public class CadArcLengthDimension : CadDimensionBase
    {
        private Cad3DPoint dimLineArcPoint;
        private Cad3DPoint extensionLine1Point;
        private Cad3DPoint extensionLine2Point;
        private Cad3DPoint arcCenter;
        private short isPartial;
        private double startAngle;
        private double endAngle;
        private short hasLeader;
        private Cad3DPoint leaderPoint1;
        private Cad3DPoint leaderPoint2;
        /// <summary>
        /// Gives every point field its own new Cad3DPoint, so reading any point property on a
        /// freshly built dimension yields an object rather than null. The short and double fields
        /// keep their default of zero.
        /// </summary>
        public CadArcLengthDimension()
        {
            DimLineArcPoint = new Cad3DPoint();
            ExtensionLine1Point = new Cad3DPoint();
            ExtensionLine2Point = new Cad3DPoint();
            ArcCenter = new Cad3DPoint();
            LeaderPoint1 = new Cad3DPoint();
            LeaderPoint2 = new Cad3DPoint();
        }

        /// <summary>
        /// Reports ARC_DIMENSION as the entity kind name. GetObjectType below reports the matching
        /// AcDbObjectType value, so the two identifiers stay paired for this class.
        /// </summary>
        public override CadEntityTypeName TypeName
        {
            get
            {
                {
                    return CadEntityTypeName.ARC_DIMENSION;
                }
            }
        }

        /// <summary>
        /// Maps the point on the dimension arc to group codes 010, 020 and 030. The other point
        /// properties follow the same pattern with their own code triples, from 013 to 017.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbArcDimension", false)]
        public Cad3DPoint DimLineArcPoint
        {
            get
            {
                {
                    return dimLineArcPoint;
                }
            }
            set
            {
                dimLineArcPoint = value;
            }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, CadParameterType.MustHave, "AcDbArcDimension", false)]
        public Cad3DPoint ExtensionLine1Point
        {
            get
            {
                {
                    return extensionLine1Point;
                }
            }
            set
            {
                extensionLine1Point = value;
            }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, CadParameterType.MustHave, "AcDbArcDimension", false)]
        public Cad3DPoint ExtensionLine2Point
        {
            get
            {
                {
                    return extensionLine2Point;
                }
            }
            set
            {
                extensionLine2Point = value;
            }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035, CadParameterType.MustHave, "AcDbArcDimension", false)]
        public Cad3DPoint ArcCenter
        {
            get
            {
                {
                    return arcCenter;
                }
            }
            set
            {
                arcCenter = value;
            }
        }

        /// <summary>
        /// Kept as a short rather than a bool, and the setter accepts any value without range
        /// checks. It maps to group code 070.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbArcDimension")]
        public short IsPartial
        {
            get
            {
                {
                    return isPartial;
                }
            }
            set
            {
                isPartial = value;
            }
        }

        /// <summary>
        /// Stored as given, with no normalization or unit conversion here. Any double is accepted,
        /// including values where StartAngle exceeds EndAngle.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbArcDimension")]
        public double StartAngle
        {
            get
            {
                {
                    return startAngle;
                }
            }
            set
            {
                startAngle = value;
            }
        }

        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.MustHave, "AcDbArcDimension")]
        public double EndAngle
        {
            get
            {
                {
                    return endAngle;
                }
            }
            set
            {
                endAngle = value;
            }
        }

        /// <summary>
        /// Kept as a short like IsPartial and mapped to group code 071. Nothing in this class ties
        /// its value to whether LeaderPoint1 and LeaderPoint2 are used.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbArcDimension")]
        public short HasLeader
        {
            get
            {
                {
                    return hasLeader;
                }
            }
            set
            {
                hasLeader = value;
            }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036, CadParameterType.MustHave, "AcDbArcDimension", false)]
        public Cad3DPoint LeaderPoint1
        {
            get
            {
                {
                    return leaderPoint1;
                }
            }
            set
            {
                leaderPoint1 = value;
            }
        }

        [Cad3DPointAttribute(CadEntityAttribute.Cad017, CadEntityAttribute.Cad027, CadEntityAttribute.Cad037, CadParameterType.MustHave, "AcDbArcDimension", false)]
        public Cad3DPoint LeaderPoint2
        {
            get
            {
                {
                    return leaderPoint2;
                }
            }
            set
            {
                leaderPoint2 = value;
            }
        }

        /// <summary>
        /// Pairs with TypeName: both identify this object as an arc dimension.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        internal override AcDbObjectType GetObjectType()
        {
            {
                return AcDbObjectType.ARC_DIMENSION;
            }
        }

        /// <summary>
        /// Runs the base copy first, so the shared dimension fields are filled before this class's
        /// own fields are taken over.
        /// </summary>
        internal override void CopyFrom(CadObjectBase other)
        {
            base.CopyFrom(other);
            CadArcLengthDimension source = other as CadArcLengthDimension;
            // When other is null or a different entity type, the as cast yields null. Only the
            // base part is then copied and no error is raised.
            if (source != null)
            {
                // Assigns each value through its property setter, so the copy follows the same
                // rules as setting the properties directly.
                DimLineArcPoint = source.DimLineArcPoint;
                ExtensionLine1Point = source.ExtensionLine1Point;
                ExtensionLine2Point = source.ExtensionLine2Point;
                ArcCenter = source.ArcCenter;
                IsPartial = source.IsPartial;
                StartAngle = source.StartAngle;
                EndAngle = source.EndAngle;
                HasLeader = source.HasLeader;
                LeaderPoint1 = source.LeaderPoint1;
                LeaderPoint2 = source.LeaderPoint2;
            }
        }
    }
}
