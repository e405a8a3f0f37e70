using System;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProcess : IfcObject
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier identification;

        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText longDescription;

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier Identification
        {
            get => identification;
            set => identification = value;
        }

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText LongDescription
        {
            get => longDescription;
            set => longDescription = value;
        }

        private bool IsPredecessorFor(IfcRelSequence ifcRelSequence)
        {
            if (ifcRelSequence.RelatingProcess != null)
                return ifcRelSequence.RelatingProcess.Equals(this);
            return false;
        }

        private bool IsFollowedBy(IfcRelSequence ifcRelSequence)
        {
            if (ifcRelSequence.RelatedProcess != null)
                return ifcRelSequence.RelatedProcess.Equals(this);
            return false;
        }

        private bool IsOperatesOn(IfcRelAssignsToProcess ifcRelAssignsToProcess)
        {
            if (ifcRelAssignsToProcess.RelatingProcess != null)
                return ifcRelAssignsToProcess.RelatingProcess.Equals(this);
            return false;
        }
    }
}
