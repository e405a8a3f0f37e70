namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Linq;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcFaceBasedSurfaceModel2X3 : IfcGeometricRepresentationItem2X3, ElementSource, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        IfcCollection<IfcConnectedFaceSet2X3> _fbsmFaces; // : SET [1:?] OF IfcConnectedFaceSet.

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcConnectedFaceSet2X3))]
        public  IfcCollection<IfcConnectedFaceSet2X3> FbsmFaces { get { return (IfcCollection<IfcConnectedFaceSet2X3>)this._fbsmFaces; } set { this._fbsmFaces = value; } }

        IfcCollection<IIfcRelatedObject> ElementSource.GetElements()
        {
            return this.FbsmFaces.Select(faceSet => (IIfcRelatedObject)faceSet);
        }
    }
}
