namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  abstract class IfcElementarySurface2X3 : IfcSurface2X3
    {
        IfcAxis2Placement3D2X3 _position; // : IfcAxis2Placement3D.

        [EntityAttribute]
        public  IfcAxis2Placement3D2X3 Position { get { return (IfcAxis2Placement3D2X3)this._position; } set { this._position = value; } }
    }
}
