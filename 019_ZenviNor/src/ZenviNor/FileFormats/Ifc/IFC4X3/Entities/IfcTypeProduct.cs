using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifckernel/lexical/ifctypeproduct.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTypeProduct : IfcTypeObject
    {
        #region Fields
        private IfcCollection<IfcRepresentationMap> _representationMaps;
        /// <summary>
        /// Cross reference to the shape representation maps, which provide an instantiable representation of the type of which individual elements (occurrences) may exploit.&#xD;
        /// </summary>
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcRepresentationMap))]
        public IfcCollection<IfcRepresentationMap> RepresentationMaps
        {
        get
        {
            return this._representationMaps;
        }
        set
        {
          _representationMaps = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel _tag;
        /// <summary>
        /// Tag to the type that should be instantiated for an element occurrence (for example, tags or keys used to mark common elements with external documentation).&#xD;
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Tag
        {
        get
        {
            return this._tag;
        }
        set
        {
          _tag = value;
        }
        }
        #endregion
        #region Aggregated Properties
        private bool TypePartsInstances(IfcRelAssignsToProduct rel) { return ((rel.RelatingProduct!=null) && rel.RelatingProduct.Equals(this)); }
        #endregion
    } // class
} // namespace
