using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcEvaporatorType defines a particular type of energy conversion device, that is an evaporator with a heat conduction and heat transfer element. Attribute definitions are either common to all evaporator types, or they define pre-defined types.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcEvaporatorType;' 'ENTITY IfcEvaporatorType SUBTYPE OF IfcEnergyConversionDeviceType; PredefinedType : OPTIONAL IfcEvaporatorTypeEnum; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvaporatorType : IfcEnergyConversionDeviceType
    {
        #region Explicit attribute fields
        private Nullable<IfcEvaporatorTypeEnum> mPredefinedType;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public Nullable<IfcEvaporatorTypeEnum> PredefinedType {
            get { return mPredefinedType; }
            set { mPredefinedType = value; }
        }
        #endregion
    }
}
