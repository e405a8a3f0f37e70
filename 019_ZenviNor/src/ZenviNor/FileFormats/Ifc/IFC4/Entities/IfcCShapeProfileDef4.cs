/*
 * Models an IFC4 C-shaped profile through five length parameters and also exposes them through
 * IBoundedEntity. The interface methods are explicit implementations, so they can be called only
 * through an IBoundedEntity reference. Each returns one stored profile parameter as a double
 * rather than a computed extent.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcCShapeProfileDef4 : IfcParameterizedProfileDef4, IBoundedEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure4 depth;

		private IfcPositiveLengthMeasure4 width;

		private IfcPositiveLengthMeasure4 wallThickness;

		private IfcPositiveLengthMeasure4 girth;

		private IfcNonNegativeLengthMeasure4 internalFilletRadius;

		/// <summary>
		/// Left, top, right and bottom map in order to Depth, Width, WallThickness and Girth. Each
		/// reads the double inside its measure with no null check, so those four properties must be
		/// set before the interface is queried.
		/// </summary>
		double IBoundedEntity.GetLeft()
		{
			return Depth.Value.Value;
		}

		double IBoundedEntity.GetTop()
		{
			return Width.Value.Value;
		}

		double IBoundedEntity.GetRight()
		{
			return WallThickness.Value.Value;
		}

		double IBoundedEntity.GetBottom()
		{
			return Girth.Value.Value;
		}

		/// <summary>
		/// The fillet radius is optional, and this is the only bound method that checks for null.
		/// An unset radius yields 0.0 instead of an exception.
		/// </summary>
		double IBoundedEntity.GetDepth()
		{
			return InternalFilletRadius != null ? InternalFilletRadius.Value.Value : 0.0;
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 Depth
		{
			get
			{
				return depth;
			}
			set
			{
				depth = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 WallThickness
		{
			get
			{
				return wallThickness;
			}
			set
			{
				wallThickness = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 Girth
		{
			get
			{
				return girth;
			}
			set
			{
				girth = value;
			}
		}

		[EntityAttribute]
		public IfcNonNegativeLengthMeasure4 InternalFilletRadius
		{
			get
			{
				return internalFilletRadius;
			}
			set
			{
				internalFilletRadius = value;
			}
		}
	}
}
