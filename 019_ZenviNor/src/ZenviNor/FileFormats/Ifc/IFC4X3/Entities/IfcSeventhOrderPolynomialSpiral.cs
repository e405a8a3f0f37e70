using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// A spiral curve is defined through an equation in polar coordinates.
	/// </summary>
	/// <remarks>
	/// The seventh-order polynomial spiral is a transition curve that has a cubic term and increasingand decreasing powers of a variable from square to the seventh.
	/// The first four terms (constant to cubic) are referred to as two sets of slope-defining terms (<InlineFormula><TexMath><![CDATA[c_&#x7B;4&#x7D;&#x5C;&#x52;&#x68;&#x6F;^&#x7B;2 &x7D; + c_&#x7B;3&#x7D;&#x5C;&#x52;&#x68;&#x6F; + c_&#x7B;2&#x7D;]]></TexMath></InlineFormula> and <InlineFormula><TexMath><![CDATA[c_&#x7B;4&#x7D;&#x5C;&#x52;&#x68;&#x6F;^&#x7B;3&#x7D; + c_&#x7B;1&#x7D;]]></TexMath></InlineFormula>) and the following two terms as acceleration defining terms(<InlineFormula><TexMath><![CDATA[c_&#x7B;6&#x7D;&#x5C;&#x52;&#x68;&#x6F;^&#x7B;2&#x7D; + c_&#x7B;5&#x7D;&#x5C;&#x52;&#x68;&#x6F;&x7B;&x7D;]]></TexMath></InlineFormula> and <InlineFormula><TexMath><![CDATA[c_&#x7B;6&#x7D;&#x5C;&#x52;&#x68;&#x6F;^&#x7B;3&#x7D; + c_&#x7B;5&#x7D;&#x5C;&#x52;&#x68;&#x6F;^&#x7B;2&#x7D;]]></TexMath></InlineFormula>)
	/// 
	/// The property sets for spirals are:
	/// #SpiralTypeCommon  
	/// #SpiralConceptualDesign
	/// #SpiralPositioning
	/// #SpiralDefinitionT1
	/// #SpiralReferenceLine
	/// 
	/// 
	/// ### SpiralTypeCommon
	/// The property set Pset_SpiralTypeCommon contains the properties that are common to the spiral objects (IfcType).
	/// 
	/// #### Properties: 
	/// There is no property in this property set.
	/// 
	/// #### Quantities:
	/// | Property | Type | Unit | Description |
	/// | -------- |:-----| ---- | ----------- |
	/// | <Def asp=''> Pset_SpiralTypeCommon.SpiralDna </Def> | Real | LENGTHUNIT,<br> length of the spiral curve between where radius is infinity, curvature is 0, and where radius becomes R and curvature is 1/R. |
	/// | <Def asp=''> Pset_SpiralTypeCommon.DeltaHorizontalAngle </Def> | Real | ANGLEUNIT,<br> the horizontal change in angle of a spiral between where radius is infinity, curvature is 0 to radius R and curvature is 1/R. |
	/// | <Def asp=''> Pset_SpiralTypeCommon.DeltaVerticalAngle </Def> | Real | ANGLEUNIT,<br> the vertical change in angle of a spiral between where radius is infinity, curvature is 0 (gradient is G1) to radius of R and curvature is 1/R (gradient is G2).<br><br> NOTE It can be assigned unless 0, positive (G1 and G2 are reversed) or negative (G1 < G2).|
	/// | <Def asp=''> Pset_SpiralTypeCommon.DeltaGradientAngle </Def> | Real | ANGLEUNIT,<br> the horizontal change in angle of a spiral between where radius is infinity, curvature is 0 to radius R and curvature is 1/R. |
	/// | <Def asp=''> Pset_SpiralTypeCommon.DeltaAngle </Def> | Real | ANGLEUNIT,<br> the total change in direction of a spiral between where radius is infinity, curvature is 0 to radius R and curvature is 1/R. Same for either horizontal or vertical alignment.|
	/// </remarks>

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSeventhOrderPolynomialSpiral : IfcSpiral
	{
		IfcLengthMeasure _SepticTerm;
		IfcLengthMeasure _SexticTerm;
		IfcLengthMeasure _QuinticTerm;
		IfcLengthMeasure _QuarticTerm;
		IfcLengthMeasure _CubicTerm;
		IfcLengthMeasure _QuadraticTerm;
		IfcLengthMeasure _LinearTerm;
		IfcLengthMeasure _ConstantTerm;

		///<summary>
		/// The septic term  $c_&#x7B;7&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure SepticTerm {
			get => _SepticTerm;
			set => _SepticTerm = value;
		}


		///<summary>
		/// The sextic term   $c_&#x7B;6&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>
		
		[PropertyPosition]
		public IfcLengthMeasure SexticTerm {
			get => _SexticTerm;
			set => _SexticTerm = value;
		}

		///<summary>
		/// The quintic term   $c_&#x7B;5&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure QuinticTerm {
			get => _QuinticTerm;
			set => _QuinticTerm = value;
		}

		///<summary>
		/// The quartic term   $c_&#x7B;4&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure QuarticTerm {
			get => _QuarticTerm;
			set => _QuarticTerm = value;
		}

		///<summary>
		/// The cubic term   $c_&#x7B;3&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure CubicTerm {
			get => _CubicTerm;
			set => _CubicTerm = value;
		}

		///<summary>
		/// The quadratic term   $c_&#x7B;2&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure QuadraticTerm {
			get => _QuadraticTerm;
			set => _QuadraticTerm = value;
		}
		
		///<summary>
		/// The linear term   $c_&#x7B;1&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure LinearTerm {
			get => _LinearTerm;
			set => _LinearTerm = value;
		}

		///<summary>
		/// The constant term $c_&#x7B;0&#x7D;$ of the equation that defines the seventh-order polynomial spiral.
		/// </summary>

		[PropertyPosition]
		public IfcLengthMeasure ConstantTerm {
			get => _ConstantTerm;
			set => _ConstantTerm = value;
		}
	}
}
