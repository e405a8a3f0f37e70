using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcFanType defines a particular type of fan that may be associated with many individual occurrences of fans.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcFanType;' 'ENTITY IfcFanType SUBTYPE OF IfcFlowMovingDeviceType; PredefinedType : OPTIONAL IfcFanTypeEnum; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFanType : IfcFlowMovingDeviceType
    {
        #region Explicit attribute fields
        private Nullable<IfcFanTypeEnum> mPredefinedType;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public Nullable<IfcFanTypeEnum> PredefinedType {
            get { return mPredefinedType; }
            set { mPredefinedType = value; }
        }
        #endregion
    }
}
