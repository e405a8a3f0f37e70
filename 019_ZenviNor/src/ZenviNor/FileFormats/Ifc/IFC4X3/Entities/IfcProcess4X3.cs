using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcProcess
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcProcess4X3 : IfcObject4X3
    {
        IfcIdentifier4X3 identification;
        IfcText4X3 longDescription;

        /// <summary>
        /// IFC Attribute: Identification.
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier4X3 Identification { get => this.identification; set => this.identification = value; }

        /// <summary>
        /// IFC Attribute: LongDescription.
        /// </summary>
        [EntityAttribute]
        public IfcText4X3 LongDescription { get => this.longDescription; set => this.longDescription = value; }

        private bool IsRelatingProcessOf(IfcRelSequence4X3 x) => x.RelatingProcess != null && x.RelatingProcess.Equals(this);

        private bool IsRelatedProcessOf(IfcRelSequence4X3 x) => x.RelatedProcess != null && x.RelatedProcess.Equals(this);

        private bool IsAssignedProcessOf(IfcRelAssignsToProcess4X3 x) => x.RelatingProcess != null && x.RelatingProcess.Equals(this);
    }
}
