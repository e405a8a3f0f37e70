using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConversionBasedUnitWithOffset: IfcConversionBasedUnit
	{
		/// <summary>
		/// For a temperature conversion, the temperature offset at zero point.
		/// </summary>
		private IfcReal _conversionOffset;
		/// <summary>
		/// For a temperature conversion, the temperature offset at zero point.
		/// </summary>
		[IfcProperty]
		public IfcReal ConversionOffset 
		{ 
			get { return _conversionOffset; }
			set { _conversionOffset = (value);}
		}


	} // class IfcConversionBasedUnitWithOffset
} // namespace
