using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLightSourceDirectional.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLightSourceDirectional (supertypes: IfcLightSource)</i>
	/// Orientation: The direction in which this source is radiating light. It is in this direction that the full intensity is emitted. (The intensity drops off evenly in all directions around the direction vector out to 90 degrees away from it.) The 'intensity' shall be the radiated power per unit solid angle in the direction of the vector, measured in lumens per steradian.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLightSourceDirectional2X3 : IfcLightSource2X3
	{
		#region Fields
		private IfcDirection2X3 orientation;
		#endregion
		[EntityAttribute]
		public IfcDirection2X3 Orientation { get { return this.orientation; } set { this.orientation = value; } }
	}
}
