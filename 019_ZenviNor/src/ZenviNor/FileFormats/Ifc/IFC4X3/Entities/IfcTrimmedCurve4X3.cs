using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4.3.ADD1. The IfcTrimmedCurve defines a bounded curve determined from the intersection of a curve with two planes (case: 2 points), a parameter value of the curve and a plane (case: cartesian point and parameter value) or between two parameter values of a curve (case: 2 parameter values)
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcTrimmedCurve4X3 : IfcBoundedCurve4X3, IIfcRecord, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        ICurve IIfcRecord.GetOwner()
        {
            return BasisCurve;
        }
        IfcCollection<IIfcSelect> IIfcRecord.GetInverseRefs()
        {
            IfcSelectPredicate<IfcTrimmingSelect4X3, IIfcSelect> predicate = PredicateCache.trim1Predicate;
            if (predicate == null)
            {
                predicate = new IfcSelectPredicate<IfcTrimmingSelect4X3, IIfcSelect>(item => item);
                PredicateCache.trim1Predicate = predicate;
            }
            return Trim1.Select<IIfcSelect>(predicate);
        }
        IfcCollection<IIfcSelect> IIfcRecord.GetSecondInverseRefs()
        {
            IfcSelectPredicate<IfcTrimmingSelect4X3, IIfcSelect> predicate = PredicateCache.trim2Predicate;
            if (predicate == null)
            {
                predicate = new IfcSelectPredicate<IfcTrimmingSelect4X3, IIfcSelect>(item => item);
                PredicateCache.trim2Predicate = predicate;
            }
            return Trim2.Select<IIfcSelect>(predicate);
        }
        bool IIfcRecord.IsResolved()
        {
            return SenseAgreement.Value;
        }
        private IfcCurve4X3 basisCurve = default(IfcCurve4X3);
        /// <summary>
        /// Definition from IFC4.3.ADD1. BasisCurve is the curve from which the trimmed curve is constructed by trimming.
        /// </summary>
        [EntityAttribute]
        public IfcCurve4X3 BasisCurve { get => basisCurve; set => basisCurve = value; }
        private IfcCollection<IfcTrimmingSelect4X3> trim1 = default(IfcCollection<IfcTrimmingSelect4X3>);
        /// <summary>
        /// Definition from IFC4.3.ADD1. Trim1 defines the start point of the trimmed curve. As "TRUE" is specified for the attribute SenseAgreement, it starts at Trim1 oriented from Trim 1 to Trim 2. If "UNSPECIFIED" is specified for Trim1, the start point is not defined by this attribute. If "UNSPECIFIED" is identified for Trim2, only the underlying curve is oriented according to "SenseAgreement".
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcTrimmingSelect4X3))]
        public IfcCollection<IfcTrimmingSelect4X3> Trim1 { get => trim1; set => trim1 = value; }
        private IfcCollection<IfcTrimmingSelect4X3> trim2 = default(IfcCollection<IfcTrimmingSelect4X3>);
        /// <summary>
        /// Definition from IFC4.3.ADD1. Trim2 defines the end point of the trimmed curve. As "TRUE" is specified for the attribute SenseAgreement, it ends at Trim2. If "UNSPECIFIED" is specified for Trim2, the end point is not defined by this attribute. If "UNSPECIFIED" is identified for Trim1, only the underlying curve is oriented according to "SenseAgreement"
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcTrimmingSelect4X3))]
        public IfcCollection<IfcTrimmingSelect4X3> Trim2 { get => trim2; set => trim2 = value; }
        private IfcBoolean4X3 senseAgreement = default(IfcBoolean4X3);
        /// <summary>
        /// Definition from IFC4.3.ADD1. SenseAgreement is used to indicate whether the trimmed curve is to be traversed in the same direction as BasisCurve (TRUE) or in the opposite direction (FALSE).
        /// </summary>
        [EntityAttribute]
        public IfcBoolean4X3 SenseAgreement
        {
            get
            {
                return senseAgreement;
            }
            set
            {
                senseAgreement = value;
            }
        }
        private IfcTrimmingPreference4X3? masterRepresentation = default(IfcTrimmingPreference4X3?);
        [EntityAttribute]
        public IfcTrimmingPreference4X3? MasterRepresentation
        {
            get { return masterRepresentation; }
            set { masterRepresentation = value; }
        }
        [Serializable]
        private sealed class PredicateCache
        {
            public static IfcSelectPredicate<IfcTrimmingSelect4X3, IIfcSelect> trim1Predicate;
            public static IfcSelectPredicate<IfcTrimmingSelect4X3, IIfcSelect> trim2Predicate;
            public static readonly PredicateCache Instance = new PredicateCache();
        }
    }
}
