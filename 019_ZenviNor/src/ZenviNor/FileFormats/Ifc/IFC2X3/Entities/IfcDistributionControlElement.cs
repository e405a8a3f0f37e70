namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionControlElement : IfcDistributionElement
    {

        private IfcIdentifier controlElementId = default;

        [zkb]
        public IfcIdentifier ControlElementId
        {
            get
            {
                return this.controlElementId;
            }

            set
            {
                controlElementId = value;
            }
        }

        private bool IsRelatedControlElementOf(IfcRelFlowControlElements relation)
        {
            return relation.RelatedControlElements != null && relation.RelatedControlElements.Contains(this);
        }
    }
}
