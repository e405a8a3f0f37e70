using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcProcedureType4 : IfcTypeProcess4
{

 private Nullable<IfcProcedureTypeEnum4> predefinedType;
/// <summary>
		/// Predefined generic types for a procedure that are specific to the usage for which it is designed. In case of PREDEFINED - usage shall be further specified using IfcTypeProcess.ProcessType attribute.
		/// </summary>
		[EntityAttribute]
		public Nullable<IfcProcedureTypeEnum4> PredefinedType
		{
			get { return predefinedType; }
			set
			{
				predefinedType = value;
			}

		}
}
}
