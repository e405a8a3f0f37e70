using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialLayer" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialLayerWithOffsets : IfcMaterialLayer
    {
        private IfcLayerSetDirectionEnum? offsetDirection;
        private IfcCollection<IfcLengthMeasure> offsetValues;

        /// <summary>
///<para>
///Defines the offset direction for the list of values provided in the attribute <see cref = "P:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialLayerWithOffsets.OffsetValues" />.
///</para>
///</summary>
        [IfcAttribute]
        public IfcLayerSetDirectionEnum? OffsetDirection
        {
            get => this.offsetDirection;
            set => this.offsetDirection = value;
        }

        /// <summary>
///<para>
///The list of offset values of the layer, measured along the direction given by <see cref = "P:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialLayerWithOffsets.OffsetDirection" />.
///</para>
///</summary>
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcLengthMeasure))]
        public IfcCollection<IfcLengthMeasure> OffsetValues
        {
            get => this.offsetValues;
            set => this.offsetValues = value;
        }
    }
}
