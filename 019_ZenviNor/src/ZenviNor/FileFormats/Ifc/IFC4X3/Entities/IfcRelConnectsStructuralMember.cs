/*
 * Models the connection of a structural member to a structural connection. It adds optional
 * boundary and connection conditions, a supported length and a coordinate system. EstimateMaxSize
 * returns a non-null GetOverrideSize value unchanged; otherwise it adds to a fixed 200 the
 * estimates of the attributes that are set. IfcRelConnectsWithEccentricity builds its own estimate
 * on this one, so a change here shifts both results.
 */
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsStructuralMember : IfcRelConnects
    {
        #region Properties
        
        private IfcStructuralMember relatingStructuralMember;
        [IfcEntityProperty]
        public IfcStructuralMember RelatingStructuralMember { get { return relatingStructuralMember; } set { relatingStructuralMember = value; } }

        private IfcStructuralConnection relatedStructuralConnection;
        [IfcEntityProperty]
        public IfcStructuralConnection RelatedStructuralConnection { get { return relatedStructuralConnection; } set { relatedStructuralConnection = value; } }

        private IfcBoundaryCondition appliedCondition;
        [IfcEntityProperty]
        public IfcBoundaryCondition AppliedCondition { get { return appliedCondition; } set { appliedCondition = value; } }

        private IfcStructuralConnectionCondition additionalConditions;
        [IfcEntityProperty]
        public IfcStructuralConnectionCondition AdditionalConditions { get { return additionalConditions; } set { additionalConditions = value; } }

        private IfcLengthMeasure supportedLength;
        [IfcEntityProperty]
        public IfcLengthMeasure SupportedLength { get { return supportedLength; } set { supportedLength = value; } }

        private IfcAxis2Placement3D conditionCoordinateSystem;
        [IfcEntityProperty]
        public IfcAxis2Placement3D ConditionCoordinateSystem { get { return conditionCoordinateSystem; } set { conditionCoordinateSystem = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // The four entity references and the coordinate system add nothing when they are null.
            if (RelatingStructuralMember != null) total += RelatingStructuralMember.EstimateMaxSize();
            if (RelatedStructuralConnection != null) total += RelatedStructuralConnection.EstimateMaxSize();
            if (AppliedCondition != null) total += AppliedCondition.EstimateMaxSize();
            if (AdditionalConditions != null) total += AdditionalConditions.EstimateMaxSize();
            // SupportedLength is the one attribute in this method that adds one when null. With
            // only a member estimating 100 and a connection estimating 50 set, the result is 200 +
            // 100 + 50 + 1 = 351.
            if (SupportedLength != null) {
                total += SupportedLength.EstimateMaxSize();
            } else {
                total += 1;
            }

            if (ConditionCoordinateSystem != null) total += ConditionCoordinateSystem.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
