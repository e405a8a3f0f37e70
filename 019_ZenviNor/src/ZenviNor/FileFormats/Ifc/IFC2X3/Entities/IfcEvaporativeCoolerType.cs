using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcEvaporativeCoolerType defines a particular type of energy conversion device, that is a cooler with heat conduction and heat transfer elements and a fan for pumping a fluid to humidify the cooling media. Attribute definitions are either common to all evaporative cooler types, or they define pre-defined types.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcEvaporativeCoolerType;' 'ENTITY IfcEvaporativeCoolerType SUBTYPE OF IfcEnergyConversionDeviceType; PredefinedType : OPTIONAL IfcEvaporativeCoolerTypeEnum; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvaporativeCoolerType : IfcEnergyConversionDeviceType
    {
        #region Explicit attribute fields
        private Nullable<IfcEvaporativeCoolerTypeEnum> mPredefinedType;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public Nullable<IfcEvaporativeCoolerTypeEnum> PredefinedType {
            get { return mPredefinedType; }
            set { mPredefinedType = value; }
        }
        #endregion
    }
}
