using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifchvacdomain/lexical/ifctubebundle.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTubeBundle : IfcEnergyConversionDevice
    {
        #region Fields
        private Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTubeBundleTypeEnum> _predefinedType;
        /// <summary>
        /// Identifies the predefined type of the tube bundle.&#xD;
        /// </summary>
        [IfcProperty]
        public Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTubeBundleTypeEnum> PredefinedType
        {
        get
        {
            return this._predefinedType;
        }
        set
        {
          _predefinedType = value;
        }
        }
        #endregion
    } // class
} // namespace
