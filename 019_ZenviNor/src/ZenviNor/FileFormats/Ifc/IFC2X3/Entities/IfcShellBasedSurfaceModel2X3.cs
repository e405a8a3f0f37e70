using System.Linq;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// Shell based surface model permits the definition of 3D shapes in terms of the surface model as a discrete (closed or open) shell.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcShellBasedSurfaceModel2X3 : IfcGeometricRepresentationItem2X3, IIfcSelectCollection, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcShell2X3> sbsmBoundary;

        IfcCollection<IIfcSelect> IIfcSelectCollection.GetItems() {
        return this.SbsmBoundary.Select<IIfcSelect>(shell => shell);
        }

        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcShell2X3))]
        public IfcCollection<IfcShell2X3> SbsmBoundary
        {
            get { return this.sbsmBoundary; }
            set { this.sbsmBoundary = value; }
        }
    }
}
