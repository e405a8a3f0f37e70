using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifckernel/lexical/ifctypeobject.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTypeObject : IfcObjectDefinition
    {
        #region Fields
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier _applicableOccurrence;
        /// <summary>
        /// The ApplicableOccurrence attribute provides a place holder for an identifier of elements (occurrences) that can be instantiated for this type.&#xD;
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier ApplicableOccurrence
        {
        get
        {
            return this._applicableOccurrence;
        }
        set
        {
          _applicableOccurrence = value;
        }
        }
        private IfcCollection<IfcPropertySetDefinition> _hasPropertySets;
        /// <summary>
        /// Set of property set definitions related to this type.&#xD;
        /// </summary>
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcPropertySetDefinition))]
        public IfcCollection<IfcPropertySetDefinition> HasPropertySets
        {
        get
        {
            return this._hasPropertySets;
        }
        set
        {
          _hasPropertySets = value;
        }
        }
        #endregion
        #region Aggregated Properties
        private bool HasPropertySetsInstances(IfcRelDefinesByType rel) { return (((object)rel.RelatingType!=null) && rel.RelatingType.Equals(this)); }
        #endregion
    } // class
} // namespace
