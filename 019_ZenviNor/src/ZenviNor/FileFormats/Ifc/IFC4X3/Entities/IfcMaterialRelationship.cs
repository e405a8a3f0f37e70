using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcResourceLevelRelationship" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialRelationship : IfcResourceLevelRelationship
    {
        private IfcMaterial relatingMaterial;
        private IfcCollection<IfcMaterial> relatedMaterials;
        private IfcLabel materialExpression;

        /// <summary>
///<para>
///Relationship to a <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterial" /> that is described as containing constituent materials or as material profile.
///</para>
///</summary>
        [IfcAttribute]
        public IfcMaterial RelatingMaterial
        {
            get => this.relatingMaterial;
            set => this.relatingMaterial = value;
        }

        /// <summary>
///<para>
///Relationship to a list of materials that are used in the <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterial" />.
///</para>
///</summary>
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcMaterial))]
        public IfcCollection<IfcMaterial> RelatedMaterials
        {
            get => this.relatedMaterials;
            set => this.relatedMaterials = value;
        }

        /// <summary>
///<para>
///A formula representing the distribution of the individual constituents or profiles.
///</para>
///</summary>
        [IfcAttribute]
        public IfcLabel MaterialExpression
        {
            get => this.materialExpression;
            set => this.materialExpression = value;
        }
    }
}
