using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Controller;
using ZenviNor.FileFormats.Ifc.EDMs.EDMEntityColour;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Resources;
using ZenviNor.FileFormats.Cad;
using ZenviNor.Fonts;
using ZenviNor.Primitives;
using ZenviNor.Primitives.Cad;
using ZenviNor.Primitives.Cad.Points;
using ZenviNor.FileFormats.Cad.CadObjectTypes;
using ZenviNor.FileFormats.Ifc.SchemaHelper;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;
using ZenviNor.FileFormats.Ifc.IFC2X3.Boolean3DCalculation;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLocalPlacement.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLocalPlacement (supertypes: IfcObjectPlacement)</i>
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLocalPlacement2X3 : IfcObjectPlacement2X3, IIfcReference, IPlacementHolder, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcObjectPlacement2X3 placementRelTo;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAxis2Placement2X3 relativePlacement;
		#endregion
		#region Explicit Interface Members
		IPlacementHolder IIfcReference.GetReference()
		{
			return this.PlacementRelTo;
		}

		IIfcSelect IIfcReference.GetSelectValue()
		{
			return this.RelativePlacement;
		}
		#endregion
		[EntityAttribute]
		public IfcObjectPlacement2X3 PlacementRelTo { get { return this.placementRelTo; } set { this.placementRelTo = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAxis2Placement2X3 RelativePlacement { get { return this.relativePlacement; } set { this.relativePlacement = value; } }
	}
}
