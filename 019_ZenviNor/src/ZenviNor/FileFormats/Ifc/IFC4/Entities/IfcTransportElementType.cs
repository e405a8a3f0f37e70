using System;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>A <see cref="IFC4.Entities.IfcTransportElement">IfcTransportElement</see> describes elements, which allow to transport humans or goods.</summary>
    /// <remarks><para>IfcTransportElementType inherits IfcElementType.<cbr/>In compliance to the abstract supertype, <see cref="IFC4.Entities.IfcTransportElementType">IfcTransportElementType</see> is used to define the specific kind of the transport element type occurrence.</para></remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTransportElementType : IfcElementType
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
