using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.DocObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Measures;
using ZenviNor.FileFormats.Ifc.IFC4X3.Enums;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  The IfcShellBasedSurfaceModel defines the closed shell as set of the boundaries of an arbitrary solid, see the IfcShell for further details. It defines the closed set of surfaces as representation item. The extent of the GeometricRepresentationContext defines the space available for the the closed shell. If the boundary representation has no vertices outside the extent then the orientation of the faces determine the inner or outer side of the shell. An IfcShellBasedSurfaceModel is normally used for the representation of oil reservoirs, architectural surface models, etc. Each shell refers to a closed shell that separates the boundary of a solid into in and out. No additional constraints are defined that the shell is connected or single or multiple. 
    ///  
    ///  NOTE  IfcShellBasedSurfaceModel is a subtype of IfcGeometricRepresentationItem is controlled by Corrigendum 3. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcShellBasedSurfaceModel4X3 : IfcGeometricRepresentationItem4X3, IIfcSelectCollection, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Exposes the shells as general select items so shared collection handling can walk them.
        /// This calls Select on SbsmBoundary directly, so it throws while that collection is null.
        /// </summary>
        IfcCollection<IIfcSelect> IIfcSelectCollection.GetItems() => SbsmBoundary.Select<IIfcSelect>(shell => shell);
        /// <summary>
        ///  List of IFC shells to be included into the representation item. The shells include the face set (IfcConnectedFaceSet) and its representation (IfcFaceBasedSurfaceModel or IfcShellBasedSurfaceModel or IfcAdvancedFace). The shells must be closed to form the boundary representation and there should be no limit to the number of shells. Constraint Rule ensures that all shells are closed shells. 
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShell4X3))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShell4X3> SbsmBoundary
        {
            get
            {
                return
                    this.sbsmBoundary
;
            }
            // The assigned collection is stored as it stands, with no check that the shells are
            // closed.
            set
            {
                this.sbsmBoundary = value;
            }
        }

        /// <summary>
        /// Declared after the property, but it is an ordinary field whose default is null until a
        /// value is assigned.
        /// </summary>
        IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShell4X3> sbsmBoundary;
    }
}
