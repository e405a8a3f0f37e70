using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  	The IfcTypeResource is an abstract supertype for resource types of various kinds. 	&#xD;
    /// </summary>
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcresource/lexical/ifctyperesource.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcTypeResource : IfcTypeObject
    {
        #region Fields
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier _identification;
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier Identification
        {
        get
        {
            return this._identification;
        }
        set
        {
          _identification = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText _longDescription;
        /// <summary>
        /// 	An extended description of the resource type, which provides for a more detailed definition. &#xD;
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText LongDescription
        {
        get
        {
            return this._longDescription;
        }
        set
        {
          _longDescription = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel _resourceType;
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel ResourceType
        {
        get
        {
            return this._resourceType;
        }
        set
        {
          _resourceType = value;
        }
        }
        #endregion
        #region Aggregated Properties
        private bool ResourcesInstances(IfcRelAssignsToResource rel) { return ((rel.RelatingResource!=null) && rel.RelatingResource.Equals(this)); }
        #endregion
    } // class
} // namespace
