using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsStructuralMember :IfcRelConnects
    { 
        private IfcStructuralMember relatingStructuralMember ;
        private IfcStructuralConnection relatedStructuralConnection ;
        private IfcBoundaryCondition appliedCondition ;
        private IfcStructuralConnectionCondition additionalConditions ;
        private IfcLengthMeasure supportedLength ;
        private IfcAxis2Placement3D conditionCoordinateSystem ;
        /// <summary>
        /// <see cref="IfcStructuralMember"/>
        /// </summary>
        [EntityProperty]
        public IfcStructuralMember RelatingStructuralMember      
        { 
            get { return  relatingStructuralMember; } 
            set { relatingStructuralMember = value; } 
        }
        /// <summary>
        /// <see cref="IfcStructuralConnection"/>
        /// </summary>
        [EntityProperty]
        public IfcStructuralConnection RelatedStructuralConnection      
        { 
            get { return  relatedStructuralConnection; } 
            set { relatedStructuralConnection = value; } 
        }
        /// <summary>
        /// <see cref="IfcBoundaryCondition"/>
        /// </summary>
        [EntityProperty]
        public IfcBoundaryCondition AppliedCondition      
        { 
            get { return  appliedCondition; } 
            set { appliedCondition = value; } 
        }
        /// <summary>
        /// <see cref="IfcStructuralConnectionCondition"/>
        /// </summary>
        [EntityProperty]
        public IfcStructuralConnectionCondition AdditionalConditions      
        { 
            get { return  additionalConditions; } 
            set { additionalConditions = value; } 
        }
        /// <summary>
        /// <see cref="IfcLengthMeasure"/>
        /// </summary>
        [EntityProperty]
        public IfcLengthMeasure SupportedLength      
        { 
            get { return  supportedLength; } 
            set { supportedLength = value; } 
        }
        /// <summary>
        /// <see cref="IfcAxis2Placement3D"/>
        /// </summary>
        [EntityProperty]
        public IfcAxis2Placement3D ConditionCoordinateSystem      
        { 
            get { return  conditionCoordinateSystem; } 
            set { conditionCoordinateSystem = value; } 
        }
    }
}
