using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcSanitaryTerminalType
	/// </para>
	/// <para>
	/// The IfcSanitaryTerminalType identifies predefined types of a sanitary terminal element from which the type required may be set.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcSanitaryTerminalType2X3 : IfcFlowTerminalType2X3
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSanitaryTerminalTypeEnum2X3> fyxc;

		/// <summary>
		/// Predefined generic type for sanitary terminal that is specified in an enumeration.
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSanitaryTerminalTypeEnum2X3> PredefinedType
		{
			get
			{
				return fyxc;
			}
			set
			{
				fyxc = value;
			}
		}
	}
}
