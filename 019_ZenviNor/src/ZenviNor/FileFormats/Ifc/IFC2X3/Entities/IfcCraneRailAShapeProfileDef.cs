using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Crane rail A shape profile definition according to ISO 5906.  TITLE
	/// Conveying equipment  - Crane rails - A, F and P type
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator",  "1.0.0.0")]
	public class IfcCraneRailAShapeProfileDef : IfcParameterizedProfileDef, vbv, mrx, ccn, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private Types.IfcPositiveLengthMeasure overallHeight;
		private Types.IfcPositiveLengthMeasure baseWidth2;
		private Types.IfcPositiveLengthMeasure radius;
		private Types.IfcPositiveLengthMeasure headWidth;
		private Types.IfcPositiveLengthMeasure headDepth2;
		private Types.IfcPositiveLengthMeasure headDepth3;
		private Types.IfcPositiveLengthMeasure webThickness;
		private Types.IfcPositiveLengthMeasure baseWidth4;
		private Types.IfcPositiveLengthMeasure baseDepth1;
		private Types.IfcPositiveLengthMeasure baseDepth2;
		private Types.IfcPositiveLengthMeasure baseDepth3;
		private Types.IfcPositiveLengthMeasure centreOfGravityInY;
		#endregion

		#region vbv Explicit Interface

		double vbv.__nc6fdd2cd9d3693f74e6da8f0(){
			return ((double)  this.OverallHeight.Value.Value);
		}

		double vbv.__n6a1e3704fba0c242cf44baa4(){
			return ((double)  this.BaseWidth2.Value.Value);
		}

		double vbv.__n73b628812b4ea99568b65b7f(){
			return ((double)  this.Radius.Value.Value);
		}

		double vbv.__n3708777be036e06ee48fcce8(){
			return ((double)  this.HeadWidth.Value.Value);
		}

		double vbv.__n7bb1b59df72c9f5cc8bd71a6(){
			return ((double)  this.HeadDepth2.Value.Value);
		}

		double vbv.__n725f30d6977b2793df52f7d4(){
			return ((double)  this.HeadDepth3.Value.Value);
		}

		double vbv.__n31b62878053de46ebf54d2f8(){
			return ((double)  this.WebThickness.Value.Value);
		}

		double vbv.__n678b86f7e49fc8d95ed5d737(){
			return ((double)  this.BaseWidth4.Value.Value);
		}

		double vbv.__n88eedc4de357bd6fde42403d(){
			return ((double)  this.BaseDepth1.Value.Value);
		}

		double vbv.__n1e8bee030e8d0504454079d1(){
			return ((double)  this.BaseDepth2.Value.Value);
		}

		double vbv.__n5763fbdae08b32c0d457cc27(){
			return ((double)  this.BaseDepth3.Value.Value);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Overall height of the rail  (19.15.01)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure OverallHeight
		{
			get
			{
				return this.overallHeight;
			}
			set
			{
				this.overallHeight = value;
			}
		}
		/// <summary>
		/// Bottom width of the foot of the rail  (19.15.07)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure BaseWidth2
		{
			get
			{
				return this.baseWidth2;
			}
			set
			{
				this.baseWidth2 = value;
			}
		}
		/// <summary>
		/// Radius, as a reference for the fillets  (19.15.08)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure Radius
		{
			get
			{
				return this.radius;
			}
			set
			{
				this.radius = value;
			}
		}
		/// <summary>
		/// Width of the rail head  (19.15.09)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure HeadWidth
		{
			get
			{
				return this.headWidth;
			}
			set
			{
				this.headWidth = value;
			}
		}
		/// <summary>
		/// Depth of the rail head to upper fillet  (19.15.10)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure HeadDepth2
		{
			get
			{
				return this.headDepth2;
			}
			set
			{
				this.headDepth2 = value;
			}
		}
		/// <summary>
		/// Depth, of the rail head to lower fillet  (19.15.11)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure HeadDepth3
		{
			get
			{
				return this.headDepth3;
			}
			set
			{
				this.headDepth3 = value;
			}
		}
		/// <summary>
		/// Thickness of the rail web  (19.15.12)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure WebThickness
		{
			get
			{
				return this.webThickness;
			}
			set
			{
				this.webThickness = value;
			}
		}
		/// <summary>
		/// Width of the rail foot  (19.15.14)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure BaseWidth4
		{
			get
			{
				return this.baseWidth4;
			}
			set
			{
				this.baseWidth4 = value;
			}
		}
		/// <summary>
		/// Depth of the rail foot  (19.15.15)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure BaseDepth1
		{
			get
			{
				return this.baseDepth1;
			}
			set
			{
				this.baseDepth1 = value;
			}
		}
		/// <summary>
		/// Depth of the lower end of the fillet to top of the foot  (19.15.16)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure BaseDepth2
		{
			get
			{
				return this.baseDepth2;
			}
			set
			{
				this.baseDepth2 = value;
			}
		}
		/// <summary>
		/// Depth from underside of the foot to the upper end of the fillet  (19.15.17)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure BaseDepth3
		{
			get
			{
				return this.baseDepth3;
			}
			set
			{
				this.baseDepth3 = value;
			}
		}
		/// <summary>
		/// Position of the centre of gravity from underside of the foot  (19.20)
		/// </summary>
		[zkb]
		public Types.IfcPositiveLengthMeasure CentreOfGravityInY
		{
			get
			{
				return this.centreOfGravityInY;
			}
			set
			{
				this.centreOfGravityInY = value;
			}
		}
		#endregion
	}
}
