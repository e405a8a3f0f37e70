namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsStructuralMember4 : IfcRelConnects4
    {
        private IfcStructuralMember4 mRelatingStructuralMember;

        private IfcStructuralConnection4 mRelatedStructuralConnection;

        private IfcBoundaryCondition4 mAppliedCondition;

        private IfcStructuralConnectionCondition4 mAdditionalConditions;

        private IfcLengthMeasure4 mSupportedLength;

        private IfcAxis2Placement3D4 mConditionCoordinateSystem;

        [EntityAttribute]
        public IfcStructuralMember4 RelatingStructuralMember
        {
            get
            {
                return this.mRelatingStructuralMember;
            }
 
            set
            {
                this.mRelatingStructuralMember = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralConnection4 RelatedStructuralConnection
        {
            get
            {
                return this.mRelatedStructuralConnection;
            }
 
            set
            {
                this.mRelatedStructuralConnection = value;
            }
        }

        [EntityAttribute]
        public IfcBoundaryCondition4 AppliedCondition
        {
            get
            {
                return this.mAppliedCondition;
            }
 
            set
            {
                this.mAppliedCondition = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralConnectionCondition4 AdditionalConditions
        {
            get
            {
                return this.mAdditionalConditions;
            }
 
            set
            {
                this.mAdditionalConditions = value;
            }
        }

        [EntityAttribute]
        public IfcLengthMeasure4 SupportedLength
        {
            get
            {
                return this.mSupportedLength;
            }
 
            set
            {
                this.mSupportedLength = value;
            }
        }

        [EntityAttribute]
        public IfcAxis2Placement3D4 ConditionCoordinateSystem
        {
            get
            {
                return this.mConditionCoordinateSystem;
            }
 
            set
            {
                this.mConditionCoordinateSystem = value;
            }
        }
    }
}
