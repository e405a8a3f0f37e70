namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Linq;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcFacetedBrepWithVoids2X3 : IfcManifoldSolidBrep2X3, IIfcCollectionOwner2, IGeometryEntity2, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        IfcCollection<IfcClosedShell2X3> _voids; // : SET [1:?] OF IfcClosedShell;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcClosedShell2X3))]
        public  IfcCollection<IfcClosedShell2X3> Voids { get { return (IfcCollection<IfcClosedShell2X3>)this._voids; } set { this._voids = value; } }

        IfcCollection<ClosedShellItem> IIfcCollectionOwner2.GetItems()
        {
            return this.Voids.Select(closedShell => (ClosedShellItem)closedShell);
        }
    }
}
