using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enumerable = System.Linq.Enumerable;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Entity class for IfcWindowLiningProperties.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcWindowLiningProperties4X3 : IfcPreDefinedPropertySet4X3
	{
		/// <summary>
		/// The attribute LiningDepth (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 liningDepth;

		/// <summary>
		/// Gets or sets the value for attribute LiningDepth (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 LiningDepth
		{
			get
			{
				return this.liningDepth;
			}
			set
			{
				this.liningDepth = value;
			}
		}

		/// <summary>
		/// The attribute LiningThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 liningThickness;

		/// <summary>
		/// Gets or sets the value for attribute LiningThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 LiningThickness
		{
			get
			{
				return this.liningThickness;
			}
			set
			{
				this.liningThickness = value;
			}
		}

		/// <summary>
		/// The attribute TransomThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 transomThickness;

		/// <summary>
		/// Gets or sets the value for attribute TransomThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 TransomThickness
		{
			get
			{
				return this.transomThickness;
			}
			set
			{
				this.transomThickness = value;
			}
		}

		/// <summary>
		/// The attribute MullionThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 mullionThickness;

		/// <summary>
		/// Gets or sets the value for attribute MullionThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 MullionThickness
		{
			get
			{
				return this.mullionThickness;
			}
			set
			{
				this.mullionThickness = value;
			}
		}

		/// <summary>
		/// The attribute FirstTransomOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 firstTransomOffset;

		/// <summary>
		/// Gets or sets the value for attribute FirstTransomOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 FirstTransomOffset
		{
			get
			{
				return this.firstTransomOffset;
			}
			set
			{
				this.firstTransomOffset = value;
			}
		}

		/// <summary>
		/// The attribute SecondTransomOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 secondTransomOffset;

		/// <summary>
		/// Gets or sets the value for attribute SecondTransomOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 SecondTransomOffset
		{
			get
			{
				return this.secondTransomOffset;
			}
			set
			{
				this.secondTransomOffset = value;
			}
		}

		/// <summary>
		/// The attribute FirstMullionOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 firstMullionOffset;

		/// <summary>
		/// Gets or sets the value for attribute FirstMullionOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 FirstMullionOffset
		{
			get
			{
				return this.firstMullionOffset;
			}
			set
			{
				this.firstMullionOffset = value;
			}
		}

		/// <summary>
		/// The attribute SecondMullionOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 secondMullionOffset;

		/// <summary>
		/// Gets or sets the value for attribute SecondMullionOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 SecondMullionOffset
		{
			get
			{
				return this.secondMullionOffset;
			}
			set
			{
				this.secondMullionOffset = value;
			}
		}

		/// <summary>
		/// The attribute ShapeAspectStyle (<see cref="IfcShapeAspect4X3"/>).
		/// </summary>
		private IfcShapeAspect4X3 shapeAspectStyle;

		/// <summary>
		/// Gets or sets the value for attribute ShapeAspectStyle (<see cref="IfcShapeAspect4X3"/>).
		/// </summary>
		[EntityAttribute]
		public IfcShapeAspect4X3 ShapeAspectStyle
		{
			get
			{
				return this.shapeAspectStyle;
			}
			set
			{
				this.shapeAspectStyle = value;
			}
		}

		/// <summary>
		/// The attribute LiningOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 liningOffset;

		/// <summary>
		/// Gets or sets the value for attribute LiningOffset (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 LiningOffset
		{
			get
			{
				return this.liningOffset;
			}
			set
			{
				this.liningOffset = value;
			}
		}

		/// <summary>
		/// The attribute LiningToPanelOffsetX (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 liningToPanelOffsetX;

		/// <summary>
		/// Gets or sets the value for attribute LiningToPanelOffsetX (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 LiningToPanelOffsetX
		{
			get
			{
				return this.liningToPanelOffsetX;
			}
			set
			{
				this.liningToPanelOffsetX = value;
			}
		}

		/// <summary>
		/// The attribute LiningToPanelOffsetY (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 liningToPanelOffsetY;

		/// <summary>
		/// Gets or sets the value for attribute LiningToPanelOffsetY (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 LiningToPanelOffsetY
		{
			get
			{
				return this.liningToPanelOffsetY;
			}
			set
			{
				this.liningToPanelOffsetY = value;
			}
		}
	}
}
