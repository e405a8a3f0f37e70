using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>A trapezoidal slice from a rectangle, generally used a parameterized profile.</summary>
	/// <remarks>
	///   <para>The trapezoid is described by its bottom X dimension, its y dimension, i.e. the length in y direction, and the length of the top X dimension. The horizontal (x) dimension of the trapezium is defined as BottomXDim at its bottom (lower y axis) and TopXDim at its top (upper y axis). The values of TopXDim or BottomXDim shall be less or equal than the respective maximum x values of the profile outline. The difference of TopXDim minus BottomXDim (TopXDim - BottomXDim) needs to be equal or greater than the minimum x value of the profile outline. The y dimension is described by YDim.</para>
	///   <para>Horizontal surface elements of the trapezoidal profile are parallel to the x direction.  Vertical surface elements are inclined against the y direction. The difference of TopXDim minus BottomXDim is determined by twice the TopXOffset.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTrapeziumProfileDef : IfcParameterizedProfileDef, IIfcTrapeziumProfileDef
	{
		private IfcPositiveLengthMeasure bottomXDim;
		private IfcPositiveLengthMeasure topXDim;
		private IfcPositiveLengthMeasure yDim;
		private IfcLengthMeasure topXOffset;

		/// <summary>Coordinate of bottom-most vertex in x direction. The value of BottomXDim shall be less or equal than the maximum x coordinate of the profile outline.</summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure BottomXDim
		{
			get { return this.bottomXDim;}
			set { this.bottomXDim = value; }
		}

		/// <summary>Coordinate of top-most vertex in x direction. TopXDim shall be greater or equal than the minimum x coordinate of the profile outline.</summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure TopXDim
		{
			get { return this.topXDim;}
			set { this.topXDim = value; }
		}

		/// <summary>Height of the trapezoid; a positive measure of the dimension normal to XDim.</summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure YDim
		{
			get { return this.yDim;}
			set { this.yDim = value; }
		}

		/// <summary>Eccentricity of the top-most vertex in x direction, with respect to bottom-most vertex location</summary>
		[IfcProperty]
		public IfcLengthMeasure TopXOffset
		{
			get { return this.topXOffset;}
			set { this.topXOffset = value; }
		}
		
		double IIfcTrapeziumProfileDef.GetBottomXDim()
		{
			return this.BottomXDim.Value.Value;
		}
		double IIfcTrapeziumProfileDef.GetYDim()
		{
			return this.YDim.Value.Value;
		}
		double IIfcTrapeziumProfileDef.GetTopXOffset()
		{
			return this.TopXOffset.Value;
		}
		double IIfcTrapeziumProfileDef.GetTopXDim()
		{
			return this.TopXDim.Value.Value;
		}		
	}
	
}
