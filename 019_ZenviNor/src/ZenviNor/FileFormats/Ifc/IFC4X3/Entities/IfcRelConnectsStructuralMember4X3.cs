using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsStructuralMember4X3 : IfcRelConnects4X3
    {
        private IfcStructuralMember4X3 relatingStructuralMember;
        private IfcStructuralConnection4X3 relatedStructuralConnection;
        private IfcBoundaryCondition4X3 appliedCondition;
        private IfcStructuralConnectionCondition4X3 additionalConditions;
        private IfcLengthMeasure4X3 supportedLength;
        private IfcAxis2Placement3D4X3 conditionCoordinateSystem;

        [EntityAttribute]
        public IfcStructuralMember4X3 RelatingStructuralMember
        {
            get
            {
                return this.relatingStructuralMember;
            }
            set
            {
                this.relatingStructuralMember = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralConnection4X3 RelatedStructuralConnection
        {
            get
            {
                return this.relatedStructuralConnection;
            }
            set
            {
                this.relatedStructuralConnection = value;
            }
        }

        [EntityAttribute]
        public IfcBoundaryCondition4X3 AppliedCondition
        {
            get
            {
                return this.appliedCondition;
            }
            set
            {
                this.appliedCondition = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralConnectionCondition4X3 AdditionalConditions
        {
            get
            {
                return this.additionalConditions;
            }
            set
            {
                this.additionalConditions = value;
            }
        }

        [EntityAttribute]
        public IfcLengthMeasure4X3 SupportedLength
        {
            get
            {
                return this.supportedLength;
            }
            set
            {
                this.supportedLength = value;
            }
        }

        [EntityAttribute]
        public IfcAxis2Placement3D4X3 ConditionCoordinateSystem
        {
            get
            {
                return this.conditionCoordinateSystem;
            }
            set
            {
                this.conditionCoordinateSystem = value;
            }
        }
    }
}
