using System;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>An IfcTransformer is a device, which converts electrical energy into electrical energy of a different voltage at constant frequency</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTransformer : IfcEnergyConversionDevice
    {

        #region backing fields
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransformerTypeEnum> predefinedType;
        #endregion

        #region Entity attributes
        /// <summary>Predefined type of the transformer.</summary>
        [IfcEntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTransformerTypeEnum> PredefinedType
        {
            get {return this.predefinedType;}
            set {this.predefinedType = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
