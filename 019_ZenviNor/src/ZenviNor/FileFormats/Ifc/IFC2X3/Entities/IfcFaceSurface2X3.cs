namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcFaceSurface2X3 : IfcFace2X3
    {
        IfcSurface2X3 _faceSurface; // : IfcSurface;
        bool _sameSense; // : BOOLEAN;

        [EntityAttribute]
        public  IfcSurface2X3 FaceSurface { get { return (IfcSurface2X3)this._faceSurface; } set { this._faceSurface = value; } }

        [EntityAttribute]
        public  bool SameSense { get { return (bool)this._sameSense; } set { this._sameSense = value; } }
    }
}
