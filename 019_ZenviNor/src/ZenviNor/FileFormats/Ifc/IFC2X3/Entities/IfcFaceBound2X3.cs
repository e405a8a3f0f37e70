namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcFaceBound2X3 : IfcTopologicalRepresentationItem2X3, global::IGeometryEntity, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        IfcLoop2X3 _bound; // : IfcLoop;
        bool _orientation; // : BOOLEAN;

        [EntityAttribute]
        public  IfcLoop2X3 Bound { get { return (IfcLoop2X3)this._bound; } set { this._bound = value; } }

        [EntityAttribute]
        public  bool Orientation { get { return (bool)this._orientation; } set { this._orientation = value; } }

        GeometryData3 global::IGeometryEntity.GetGeometry()
        {
            return this.Bound;
        }
    }
}
