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
	/// Entity IfcRectangularTrimmedSurface defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcRectangularTrimmedSurface
	///   SUBTYPE OF (IfcBoundedSurface);
	///   BasisSurface: IfcSurface;
	///   U1: IfcParameterValue;
	///   V1: IfcParameterValue;
	///   U2: IfcParameterValue;
	///   V2: IfcParameterValue;
	///   Usense: BOOLEAN;
	///   Vsense: BOOLEAN;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRectangularTrimmedSurface : IfcBoundedSurface
	{
		/// <summary>
		/// Corresponds to IFC attribute BasisSurface.
		/// </summary>
		private IfcSurface basisSurface = null;

		private IfcParameterValue u1 = null;

		private IfcParameterValue v1 = null;

		private IfcParameterValue u2 = null;

		private IfcParameterValue v2 = null;

		private bool uSense;

		private bool vSense;

		/// <summary>
		/// Corresponds to IFC attribute BasisSurface.
		/// </summary>
		[IfcAttribute]
		public IfcSurface BasisSurface
		{
			get
			{
				return basisSurface;
			}
			set
			{
				basisSurface = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute U1.
		/// </summary>
		[IfcAttribute]
		public IfcParameterValue U1
		{
			get
			{
				return u1;
			}
			set
			{
				u1 = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute V1.
		/// </summary>
		[IfcAttribute]
		public IfcParameterValue V1
		{
			get
			{
				return v1;
			}
			set
			{
				v1 = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute U2.
		/// </summary>
		[IfcAttribute]
		public IfcParameterValue U2
		{
			get
			{
				return u2;
			}
			set
			{
				u2 = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute V2.
		/// </summary>
		[IfcAttribute]
		public IfcParameterValue V2
		{
			get
			{
				return v2;
			}
			set
			{
				v2 = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute Usense.
		/// </summary>
		[IfcAttribute]
		public bool Usense
		{
			get
			{
				return uSense;
			}
			set
			{
				uSense = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute Vsense.
		/// </summary>
		[IfcAttribute]
		public bool Vsense
		{
			get
			{
				return vSense;
			}
			set
			{
				vSense = value;
			}
		}
	}
}
