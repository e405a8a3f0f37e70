using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>A filter type describes a type of element that is used to remove materials from fluid or air streams.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFilterType2X3 : IfcFlowTreatmentDeviceType2X3
	{
		private IfcFilterTypeEnum2X3? predefinedType;
		///<summary>
		///<para>PredefinedType (optional) is used to identify the predefined types of a filter type from which the type required may be set.</para>
		///</summary>
		[EntityAttribute]
		public IfcFilterTypeEnum2X3? PredefinedType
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
