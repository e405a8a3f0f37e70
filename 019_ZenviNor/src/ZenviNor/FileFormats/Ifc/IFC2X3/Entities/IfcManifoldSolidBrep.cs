using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;
using ZenviNor.FileFormats.Ifc.IFC2X3.Controller;
using ZenviNor.FileFormats.Ifc.EDMs.EDMEntityColour;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives.Cad;
using ZenviNor.Primitives.Cad.Points;
using ZenviNor.FileFormats.Cad.CadObjectTypes;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcManifoldSolidBrep.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>class IfcManifoldSolidBrep (abstract) (supertypes: IfcSolidModel)</i>
	/// Outer: A closed shell that represents the outermost boundary of the solid object
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcManifoldSolidBrep2X3 : IfcSolidModel2X3, IGeometryEntity2, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcClosedShell2X3 outer;
		#endregion
		#region Explicit Interface Members
		ClosedShellItem IGeometryEntity2.GetOuterShell()
		{
			return this.Outer;
		}
		#endregion
		[EntityAttribute]
		public IfcClosedShell2X3 Outer { get { return this.outer; } set { this.outer = value; } }
	}
}
