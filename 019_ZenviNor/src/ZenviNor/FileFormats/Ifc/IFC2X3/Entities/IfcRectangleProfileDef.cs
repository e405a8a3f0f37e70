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
	/// Entity IfcRectangleProfileDef defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcRectangleProfileDef
	///   SUBTYPE OF (IfcParameterizedProfileDef);
	///   XDim: IfcPositiveLengthMeasure;
	///   YDim: IfcPositiveLengthMeasure;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRectangleProfileDef : IfcParameterizedProfileDef, IRectangleProfile, IParameterizedProfileDef, IProfileDef, IIfcEntity, IDrawingEntity
	{
		/// <summary>
		/// Corresponds to IFC attribute XDim.
		/// </summary>
		private IfcPositiveLengthMeasure xDim = null;

		private IfcPositiveLengthMeasure yDim = null;

		double IRectangleProfile.GetXDim()
		{
			return XDim.Value.Value;
		}

		double IRectangleProfile.GetYDim()
		{
			return YDim.Value.Value;
		}

		IPlacement2D IRectangleProfile.GetPosition()
		{
			return Position;
		}

		/// <summary>
		/// Corresponds to IFC attribute XDim.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure XDim
		{
			get
			{
				return xDim;
			}
			set
			{
				xDim = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute YDim.
		/// </summary>
		[IfcAttribute]
		public IfcPositiveLengthMeasure YDim
		{
			get
			{
				return yDim;
			}
			set
			{
				yDim = value;
			}
		}
	}
}
