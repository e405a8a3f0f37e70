namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Linq;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcFace2X3 : IfcTopologicalRepresentationItem2X3, IBlockEntity, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        IfcCollection<IfcFaceBound2X3> _bounds; // : SET [1:?] OF IfcFaceBound.

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcFaceBound2X3))]
        public  IfcCollection<IfcFaceBound2X3> Bounds { get { return (IfcCollection<IfcFaceBound2X3>)this._bounds; } set { this._bounds = value; } }

        IfcCollection<global::IGeometryEntity> IBlockEntity.GetAttributes()
        {
            return this.Bounds.Select(faceBound => (global::IGeometryEntity)faceBound);
        }
    }
}
