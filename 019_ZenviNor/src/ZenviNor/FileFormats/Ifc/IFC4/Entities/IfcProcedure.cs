using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// A procedure is the formal ordered definition of a task, operation or action.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcProcedure : IfcProcess {
      private System.Nullable<IfcProcedureTypeEnum> predefinedType;
      ///<summary>
      /// Predefined type of the procedure. Additionally it might be USERDEFINED or NOTDEFINED.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public System.Nullable<IfcProcedureTypeEnum> PredefinedType { get => predefinedType;  set { predefinedType = value; } }

   }
}
