using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// 
    /// <para>
    /// 
    ///             The IfcShellBasedSurfaceModel consists of the IfcClosedShell or IfcOpenShell inheriting from the IfcShell 
    ///             defined within its attributes of SbsmBoundary. It allows the use for a void CSG and the facetted B-rep 
    ///             representation for example.
    ///           
    /// </para>
    /// <para>
    /// See <a href="http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcgeometricmodelresource/lexical/ifcshellbasedsurfacemodel.htm">IfcShellBasedSurfaceModel</a>
    /// </para>
    /// </summary>
    /// <remarks>
    /// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcgeometricmodelresource/lexical/ifcshellbasedsurfacemodel.htm</para>
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem, IIfcDerivedNamespace
    {
        /// <summary>
        /// Each entry is an IfcShell select, so it is either a closed or an open shell. The setter
        /// does not check the [1:?] bound.
        /// </summary>
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcShell> _sbsmBoundary; //: SET [1:?] OF IfcShell;

        /// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcgeometricmodelresource/lexical/ifcshellbasedsurfacemodel.htm</remarks>
        [IfcPersistedProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcShell))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcShell> @SbsmBoundary
        {
            get { return this._sbsmBoundary; }
            set { this._sbsmBoundary = value; }
        }

        /// <summary>
        /// Exposes each boundary shell as a select item, one item per shell. SbsmBoundary is read
        /// without a null test, so it must be assigned before this is called.
        /// </summary>
        IfcCollection<IIfcSelect> IIfcDerivedNamespace.GetDerivedIfcSelectItems()
        {
            return SbsmBoundary.Select<IIfcSelect>(shell => shell);
        }
    }

}
