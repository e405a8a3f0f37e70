using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>The type of an <see cref="IFC4.Entities.IfcTransformer">IfcTransformer</see>.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTransformerType : IfcEnergyConversionDeviceType
    {

        #region backing fields
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransformerTypeEnum> predefinedType;
        #endregion

        #region Entity attributes
        /// <summary>Identifies the predefined types of transformer from which the type required may be set.</summary>
        [IfcEntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransformerTypeEnum> PredefinedType
        {
            get {return this.predefinedType;}
            set {this.predefinedType = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
