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
using ZenviNor.FileFormats.Ifc.IFC2X3.Boolean3DCalculation;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLine.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLine (supertypes: IfcCurve)</i>
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLine2X3 : IfcCurve2X3, IGeometricEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcCartesianPoint2X3 pnt;
		private IfcVector2X3 dir;
		#endregion
		[EntityAttribute]
		public IfcCartesianPoint2X3 Pnt { get { return this.pnt; } set { this.pnt = value; } }
		[EntityAttribute]
		public IfcVector2X3 Dir { get { return this.dir; } set { this.dir = value; } }
	}
}
