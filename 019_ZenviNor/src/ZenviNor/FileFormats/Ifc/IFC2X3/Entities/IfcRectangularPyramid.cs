using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2x3.Analysis;
using ZenviNor.FileFormats.Ifc.IFC2x3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2x3.Helpers;
using ZenviNor.FileFormats.Ifc.IFC2x3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Parser;
using ZenviNor.FileFormats.Ifc.IFC4.Parser.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Schema;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Definitions;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Rules;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Entity IfcRectangularPyramid defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcRectangularPyramid
	///   SUBTYPE OF (IfcCsgPrimitive3D);
	///   XLength: IfcPositiveLengthMeasure;
	///   YLength: IfcPositiveLengthMeasure;
	///   Height: IfcPositiveLengthMeasure;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRectangularPyramid : IfcCsgPrimitive3D, IRectangularPyramid, ICsgPrimitive3D, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		/// <summary>
		/// Corresponds to IFC attribute XLength.
		/// </summary>
		private IfcPositiveLengthMeasure xLength = null;

		private IfcPositiveLengthMeasure yLength = null;

		private IfcPositiveLengthMeasure height = null;

		double IRectangularPyramid.GetXLength()
		{
			return XLength.Value.Value;
		}

		double IRectangularPyramid.GetYLength()
		{
			return YLength.Value.Value;
		}

		double IRectangularPyramid.GetHeight()
		{
			return Height.Value.Value;
		}

		/// <summary>
		/// Corresponds to IFC attribute XLength.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure XLength
		{
			get
			{
				return xLength;
			}
			set
			{
				xLength = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute YLength.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure YLength
		{
			get
			{
				return yLength;
			}
			set
			{
				yLength = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute Height.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}
	}
}
