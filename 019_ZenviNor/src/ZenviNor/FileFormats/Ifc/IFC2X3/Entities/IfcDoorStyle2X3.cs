using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDoorStyle2X3 : IfcTypeProduct2X3 {
        #region Private Fields
        private IfcDoorStyleOperationEnum2X3? operationType; //:IfcDoorStyleOperationEnum
        private IfcDoorStyleConstructionEnum2X3? constructionType; //:OPTIONAL IfcDoorStyleConstructionEnum
        private Boolean parameterTakesPrecedence; //:BOOLEAN
        private Boolean sizeable; //:BOOLEAN        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcDoorStyleOperationEnum2X3? OperationType {
            get { return operationType; } 
            set { operationType = value; }
        }

        [EntityAttribute]
        public IfcDoorStyleConstructionEnum2X3? ConstructionType {
            get { return constructionType; } 
            set { constructionType = value; }
        }

        [EntityAttribute]
        public Boolean ParameterTakesPrecedence {
            get { return parameterTakesPrecedence; } 
            set { parameterTakesPrecedence = value; }
        }

        [EntityAttribute]
        public Boolean Sizeable {
            get { return sizeable; } 
            set { sizeable = value; }
        }

#endregion

#region Constructors
        public IfcDoorStyle2X3() {}

        #endregion
    }
}
