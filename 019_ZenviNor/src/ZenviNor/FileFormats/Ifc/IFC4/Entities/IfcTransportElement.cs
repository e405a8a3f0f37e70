using System;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>An element that is used to transport people or products.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTransportElement : IfcElement
    {

        #region backing fields
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransportElementTypeEnum> predefinedType;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransportElementTypeEnum> PredefinedType
        {
            get {return this.predefinedType;}
            set {this.predefinedType = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
