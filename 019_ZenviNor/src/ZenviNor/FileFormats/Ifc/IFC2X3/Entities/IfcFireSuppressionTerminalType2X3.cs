using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>A fire suppression terminal type describes a type of a flow terminal in a fire protection system by which water or gas is delivered to the fire event. This may be from a sprinkler system or a piped hose system, relating to IfcSpaceHeaterType or IfcSanitaryTerminalType. It can be specified to include a particular purpose through predefined type of BREECHINGINLET, FIREHYDRANT, HOSEREEL, SPRINKLER, SPRINKLERDEFLECTOR, etc.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFireSuppressionTerminalType2X3 : IfcFlowTerminalType2X3
	{
		private IfcFireSuppressionTerminalTypeEnum2X3? predefinedType;
		///<summary>
		///<para>PredefinedType (optional) is used to identify the predefined types of a fire suppression terminal type from which the type required may be set.</para>
		///</summary>
		[EntityAttribute]
		public IfcFireSuppressionTerminalTypeEnum2X3? PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
	}
}
