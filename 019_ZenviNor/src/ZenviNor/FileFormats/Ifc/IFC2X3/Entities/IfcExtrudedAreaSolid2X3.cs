namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcExtrudedAreaSolid2X3 : IfcSweptAreaSolid2X3, IDimension, IOwnedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        IfcDirection2X3 _extrudedDirection; // : IfcDirection;
        Types.IfcPositiveLengthMeasure2X3 _depth; // : IfcPositiveLengthMeasure;

        [EntityAttribute]
        public  IfcDirection2X3 ExtrudedDirection { get { return (IfcDirection2X3)this._extrudedDirection; } set { this._extrudedDirection = value; } }

        [EntityAttribute]
        public  Types.IfcPositiveLengthMeasure2X3 Depth { get { return (Types.IfcPositiveLengthMeasure2X3)this._depth; } set { this._depth = value; } }

        IIfcDoubleList IDimension.GetOrigin()
        {
            return this.ExtrudedDirection;
        }

        double IDimension.GetMeasure()
        {
            return (double)this.Depth.Value.Value;
        }
    }
}
