using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System; using ZenviNor.FileFormats.Ifc.Common.Interfaces;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Common;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
///<summary>
/// Entity IfcMappedItem2X3, defined in IFC Release: IFC2x3</summary>
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMappedItem2X3 : IfcRepresentationItem2X3 , IIfcProduct, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.Common.Interfaces.IIfcEntity
 ,ZenviNor.FileFormats.Ifc.Common.IDrawingEntity
    {
        private IfcRepresentationMap2X3 mappingSource;
        private IfcCartesianTransformationOperator2X3 mappingTarget;

        IIfcDimensionalEntity IIfcProduct.__n99ce238ba378e47983b739fe() { return this.MappingTarget; }
        IIfcPlacementHolder IIfcProduct.__ne3614ba0966172d50ce0363a() { return this.MappingSource; }
        /// <summary>
    /// Get: MappingSource </summary>
        [EntityAttributeAttribute()]
        public IfcRepresentationMap2X3 MappingSource
        {
            get { return this.mappingSource; }
            set { this.mappingSource = value; }
        }
        /// <summary>
        /// Mandatory property with index 1;
    /// Get: MappingTarget </summary>
        [EntityAttributeAttribute()]
        public IfcCartesianTransformationOperator2X3 MappingTarget
        {
            get { return this.mappingTarget; }
            set { this.mappingTarget = value; }
        }
    }
}
