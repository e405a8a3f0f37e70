using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSpatialStructureElement2X3 : IfcProduct2X3
    {
        private IfcLabel2X3 longName;

        [EntityAttribute]
        public IfcLabel2X3 LongName
        { 
            get
            {
                return longName;
            }
            
            set
            {
                longName = value;
            }
        }

        private IfcElementCompositionEnum2X3? compositionType;

        [EntityAttribute]
        public IfcElementCompositionEnum2X3? CompositionType
        { 
            get
            {
                return compositionType;
            }
            
            set
            {
                compositionType = value;
            }
        }

        private bool IsReferencingStructure(IfcRelReferencedInSpatialStructure2X3 relation)
        {
            if ((relation.RelatingStructure is object))
            {
                return (relation.RelatingStructure.Equals(this));
            }
            else
            {
                return false;
            }
        }

        private bool IsServicedBuilding(IfcRelServicesBuildings2X3 relation)
        {
            if ((relation.RelatedBuildings is object))
            {
                return (relation.RelatedBuildings.Contains(this));
            }
            else
            {
                return false;
            }
        }

        private bool IsContainingStructure(IfcRelContainedInSpatialStructure2X3 relation)
        {
            if ((relation.RelatingStructure is object))
            {
                return (relation.RelatingStructure.Equals(this));
            }
            else
            {
                return false;
            }
        }
    }
}
