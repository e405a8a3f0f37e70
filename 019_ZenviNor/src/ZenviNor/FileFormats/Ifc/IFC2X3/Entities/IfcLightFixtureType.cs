using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightFixtureType.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLightFixtureType</i>
	/// PredefinedType: Identifies the predefined types of light fixture from with the type required may be set.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightFixtureType2X3 : IfcFlowTerminalType2X3
	{
		#region Fields
		private Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightFixtureTypeEnum2X3> predefinedType;
		#endregion
		[EntityAttribute]
		public Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLightFixtureTypeEnum2X3> PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
	}
}
