using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> A type of constituent member of a structure.
	///</para>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMemberType4 : IfcBuildingElementType4
	{
		private IfcMemberTypeEnum4? gawu;

		///<summary>
		///Predefined generic type for a constituent member
		///</summary>
		///
		[EntityAttribute]
		public IfcMemberTypeEnum4? PredefinedType
		{
			get
			{
				
				return gawu;
			}
			set
			{
				gawu = value; 
			}
		}
	}
}
