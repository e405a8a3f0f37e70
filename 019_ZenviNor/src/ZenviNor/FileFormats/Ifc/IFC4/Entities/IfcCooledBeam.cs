using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCooledBeam: IfcEnergyConversionDevice
	{
		/// <summary>
		/// Identifies the predefined types of a cooled beam element from which the type required may be set.
		/// </summary>
		private IfcCooledBeamTypeEnum? _predefinedType;
		/// <summary>
		/// Identifies the predefined types of a cooled beam element from which the type required may be set.
		/// </summary>
		[IfcProperty]
		public IfcCooledBeamTypeEnum? PredefinedType 
		{ 
			get { return _predefinedType; }
			set { _predefinedType = (value);}
		}


	} // class IfcCooledBeam
} // namespace
