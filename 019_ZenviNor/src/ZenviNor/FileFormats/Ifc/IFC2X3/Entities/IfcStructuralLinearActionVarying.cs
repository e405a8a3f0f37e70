using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: Structural action representing the time change of any structural linear action. Note that the position of the linear action may change over time. The positions of the structural loads contained in the SubsequentAppliedLoads set are referring to the initial structural load as specified by the IS_CONCENTRATED_ON_ITEM inverse attribute to IfcRelConnectsStructuralActivity, by the positions as specified by the IfcShapeAspect derived from the VarylingAppliedLoadLocation reference and by their own ActionType attribute.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLinearActionVarying : IfcStructuralLinearAction
	{
		private IfcShapeAspect varyingAppliedLoadLocation;
		private IfcCollection<IfcStructuralLoad> subsequentAppliedLoads;
		
		///<summary>
		/// A load application as defined by an IFCShapeAspect of IFCProductDefinitionShape.
		///</summary>
		[zkb]
		public IfcShapeAspect VaryingAppliedLoadLocation
		{
			get
			{
				IfcShapeAspect result = this.varyingAppliedLoadLocation;
				return result;
			}
			set
			{
				varyingAppliedLoadLocation = value;
			}
		}
		
		///<summary>
		/// Subsequently applied structural loads on structural linear action. Subsequent structural loads can have different positions along the curve specified by the varying applied load location. However, each subsequent appied structural load entity will contain its own action type. The subsequent applied load is associated to the position at which it is applied by the order given in the SubsequentApmeliedLoads.
		///</summary>
		[yzj(fsyq = typeof(IfcStructuralLoad))]
		[zkb]
		public IfcCollection<IfcStructuralLoad> SubsequentAppliedLoads
		{
			get
			{
				IfcCollection<IfcStructuralLoad> result = this.subsequentAppliedLoads;
				return result;
			}
			set
			{
				subsequentAppliedLoads = value;
			}
		}
		
	}
}
