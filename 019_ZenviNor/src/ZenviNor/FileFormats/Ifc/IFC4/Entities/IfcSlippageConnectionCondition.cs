/*
 * Holds the allowed slippage of a structural connection along three axes as independent length
 * measures. Each property reads and writes one private field, with no link between the axes, so
 * any axis can be set alone.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSlippageConnectionCondition 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcstructuralloadresource/lexical/ifcslippageconnectioncondition.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
	{
		/// <summary>
		/// One field per axis rather than a single vector, so a condition can give slippage in some
		/// directions and leave the rest unset.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure _slippageX; //: OPTIONAL IfcLengthMeasure;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure _slippageY; //: OPTIONAL IfcLengthMeasure;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure _slippageZ; //: OPTIONAL IfcLengthMeasure;
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcstructuralloadresource/lexical/ifcslippageconnectioncondition.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure @SlippageX {
			get{ return this._slippageX; }
			// The value is stored as given, so a zero or negative length is accepted here like any
			// other.
			set{ this._slippageX = value; }
		}
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcstructuralloadresource/lexical/ifcslippageconnectioncondition.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure @SlippageY {
			get{ return this._slippageY; }
			set{ this._slippageY = value; }
		}
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcstructuralloadresource/lexical/ifcslippageconnectioncondition.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure @SlippageZ {
			get{ return this._slippageZ; }
			// SlippageZ follows the same rules as X and Y.
			set{ this._slippageZ = value; }
		}
	}
	
}
