using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcPresentationLayerWithStyle
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPresentationLayerWithStyle4X3 : IfcPresentationLayerAssignment4X3
    {
        IfcLogical4X3 layerOn;
        IfcLogical4X3 layerFrozen;
        IfcLogical4X3 layerBlocked;
        IfcCollection<IfcPresentationStyle4X3> layerStyles;

        /// <summary>
        /// IFC Attribute: LayerOn.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 LayerOn { get => this.layerOn; set => this.layerOn = value; }

        /// <summary>
        /// IFC Attribute: LayerFrozen.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 LayerFrozen { get => this.layerFrozen; set => this.layerFrozen = value; }

        /// <summary>
        /// IFC Attribute: LayerBlocked.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 LayerBlocked { get => this.layerBlocked; set => this.layerBlocked = value; }

        /// <summary>
        /// IFC Attribute: LayerStyles.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPresentationStyle4X3))]
        public IfcCollection<IfcPresentationStyle4X3> LayerStyles { get => this.layerStyles; set => this.layerStyles = value; }
    }
}
