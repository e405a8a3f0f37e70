using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcProcedure4 : IfcProcess4
{

 private Nullable<IfcProcedureTypeEnum4> predefinedType;
/// <summary>
		/// Procedure type.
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
