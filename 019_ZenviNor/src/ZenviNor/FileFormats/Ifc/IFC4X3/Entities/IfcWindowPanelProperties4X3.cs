using System;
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
	/// Entity class for IfcWindowPanelProperties.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcWindowPanelProperties4X3 : IfcPreDefinedPropertySet4X3
	{
		/// <summary>
		/// The attribute OperationType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelOperationEnum4X3"/>).
		/// </summary>
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelOperationEnum4X3> operationType;

		/// <summary>
		/// Gets or sets the value for attribute OperationType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelOperationEnum4X3"/>).
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelOperationEnum4X3> OperationType
		{
			get
			{
				return this.operationType;
			}
			set
			{
				this.operationType = value;
			}
		}

		/// <summary>
		/// The attribute PanelPosition (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelPositionEnum4X3"/>).
		/// </summary>
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelPositionEnum4X3> panelPosition;

		/// <summary>
		/// Gets or sets the value for attribute PanelPosition (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelPositionEnum4X3"/>).
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowPanelPositionEnum4X3> PanelPosition
		{
			get
			{
				return this.panelPosition;
			}
			set
			{
				this.panelPosition = value;
			}
		}

		/// <summary>
		/// The attribute FrameDepth (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 frameDepth;

		/// <summary>
		/// Gets or sets the value for attribute FrameDepth (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 FrameDepth
		{
			get
			{
				return this.frameDepth;
			}
			set
			{
				this.frameDepth = value;
			}
		}

		/// <summary>
		/// The attribute FrameThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 frameThickness;

		/// <summary>
		/// Gets or sets the value for attribute FrameThickness (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 FrameThickness
		{
			get
			{
				return this.frameThickness;
			}
			set
			{
				this.frameThickness = value;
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
	}
}
