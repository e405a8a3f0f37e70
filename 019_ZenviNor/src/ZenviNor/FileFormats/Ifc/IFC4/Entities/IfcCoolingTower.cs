using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCoolingTower: IfcEnergyConversionDevice
	{
		/// <summary>
		/// Identifies the predefined types of a cooling tower element from which the type required may be set.
		/// </summary>
		private IfcCoolingTowerTypeEnum? _predefinedType;
		/// <summary>
		/// Identifies the predefined types of a cooling tower element from which the type required may be set.
		/// </summary>
		[IfcProperty]
		public IfcCoolingTowerTypeEnum? PredefinedType 
		{ 
			get { return _predefinedType; }
			set { _predefinedType = (value);}
		}


	} // class IfcCoolingTower
} // namespace
