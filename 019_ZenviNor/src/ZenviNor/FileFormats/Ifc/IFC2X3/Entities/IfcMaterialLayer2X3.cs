using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using ZenviNor.FileFormats.Ifc.Common;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
///<summary>
/// Entity IfcMaterialLayer2X3, defined in IFC Release: IFC2x3</summary>
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialLayer2X3 : IfcEntityBase
    {
        private IfcMaterial2X3 material;
        private IfcPositiveLengthMeasure2X3 layerThickness;
        private IfcLogical2X3 isVentilated;

        /// <summary>
        /// Optional property with index 0;
    /// Get: Material </summary>
        [EntityAttributeAttribute()]
        public IfcMaterial2X3 Material
        {
            get { return this.material; }
            set { this.material = value; }
        }
        /// <summary>
        /// Optional property with index 1;
    /// Get: LayerThickness </summary>
        [EntityAttributeAttribute()]
        public IfcPositiveLengthMeasure2X3 LayerThickness
        {
            get { return this.layerThickness; }
            set { this.layerThickness = value; }
        }
        /// <summary>
        /// Optional property with index 2;
    /// Get: IsVentilated </summary>
        [EntityAttributeAttribute()]
        public IfcLogical2X3 IsVentilated
        {
            get { return this.isVentilated; }
            set { this.isVentilated = value; }
        }

        private bool IsMaterialLayerOf(IfcMaterialLayerSet2X3 layerSet) { return layerSet.MaterialLayers.Contains(this); }
    }
}
