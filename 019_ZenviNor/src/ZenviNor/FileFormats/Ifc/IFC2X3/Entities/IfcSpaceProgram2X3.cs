using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpaceProgram2X3 : IfcControl2X3
    {
        private IfcIdentifier2X3 spaceProgramIdentifier;

        [EntityAttribute]
        public IfcIdentifier2X3 SpaceProgramIdentifier
        { 
            get
            {
                return spaceProgramIdentifier;
            }
            
            set
            {
                spaceProgramIdentifier = value;
            }
        }

        private IfcAreaMeasure2X3 maxRequiredArea;

        [EntityAttribute]
        public IfcAreaMeasure2X3 MaxRequiredArea
        { 
            get
            {
                return maxRequiredArea;
            }
            
            set
            {
                maxRequiredArea = value;
            }
        }

        private IfcAreaMeasure2X3 minRequiredArea;

        [EntityAttribute]
        public IfcAreaMeasure2X3 MinRequiredArea
        { 
            get
            {
                return minRequiredArea;
            }
            
            set
            {
                minRequiredArea = value;
            }
        }

        private IfcSpatialStructureElement2X3 requestedLocation;

        [EntityAttribute]
        public IfcSpatialStructureElement2X3 RequestedLocation
        { 
            get
            {
                return requestedLocation;
            }
            
            set
            {
                requestedLocation = value;
            }
        }

        private IfcAreaMeasure2X3 standardRequiredArea;

        [EntityAttribute]
        public IfcAreaMeasure2X3 StandardRequiredArea
        { 
            get
            {
                return standardRequiredArea;
            }
            
            set
            {
                standardRequiredArea = value;
            }
        }

        private bool IsRelatedSpaceProgram(IfcRelInteractionRequirements2X3 relation)
        {
            if ((relation.RelatedSpaceProgram is object))
            {
                return (relation.RelatedSpaceProgram.Equals(this));
            }
            else
            {
                return false;
            }
        }

        private bool IsRelatingSpaceProgram(IfcRelInteractionRequirements2X3 relation)
        {
            if ((relation.RelatingSpaceProgram is object))
            {
                return (relation.RelatingSpaceProgram.Equals(this));
            }
            else
            {
                return false;
            }
        }
    }
}
