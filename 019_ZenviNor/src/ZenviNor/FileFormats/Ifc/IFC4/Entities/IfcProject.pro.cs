using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcProject : IfcContext, tmg, two, qzw, dqg, IIfcEntity, IDrawingEntity
	{
		public ZenviNor.ImageOptions.UnitType UnitType
		{
			get
			{
				IfcSIUnit sIUnit = null;
				IfcUnitEnum? ifcUnitEnum = null;
				ZenviNor.ImageOptions.UnitType unitType;

				foreach (var unit in UnitsInContext.Units)
				{
					if ((sIUnit = unit.Value as IfcSIUnit) != null)
					{
						if ((ifcUnitEnum = sIUnit.UnitType) == IfcUnitEnum.LENGTHUNIT) // UnitType = Length
						{
							IfcSIPrefix? ifcSIPrefix;

							if (!(ifcSIPrefix = sIUnit.Prefix).HasValue)
							{
								unitType = ZenviNor.ImageOptions.UnitType.Meter;
							}
							else
							{
								switch (ifcSIPrefix.Value)
								{
									case IfcSIPrefix.KILO: 
										unitType = ZenviNor.ImageOptions.UnitType.Kilometer;
										break;
									case IfcSIPrefix.HECTO: 
										unitType = ZenviNor.ImageOptions.UnitType.Hectometer;
										break;
									case IfcSIPrefix.DECA: 
										unitType = ZenviNor.ImageOptions.UnitType.Decameter;
										break;
									case IfcSIPrefix.DECI: 
										unitType = ZenviNor.ImageOptions.UnitType.Decimeter;
										break;
									case IfcSIPrefix.CENTI: 
										unitType = ZenviNor.ImageOptions.UnitType.Centimenter;
										break;
									case IfcSIPrefix.MILLI: 
										unitType = ZenviNor.ImageOptions.UnitType.Millimeter;
										break;
									case IfcSIPrefix.MICRO: 
										unitType = ZenviNor.ImageOptions.UnitType.Micrometer;
										break;
									case IfcSIPrefix.NANO: 
										unitType = ZenviNor.ImageOptions.UnitType.Nanometer;
										break;
									case IfcSIPrefix.EXA: 
									case IfcSIPrefix.PETA: 
									case IfcSIPrefix.TERA: 
									case IfcSIPrefix.GIGA: 
									case IfcSIPrefix.MEGA: 
									case IfcSIPrefix.PICO: 
									case IfcSIPrefix.FEMTO: 
									case IfcSIPrefix.ATTO: 
										unitType = ZenviNor.ImageOptions.UnitType.Unitless;
										break;
									default:
										continue;
								}
							}

							return unitType;
						}
					}
				}

				return ZenviNor.ImageOptions.UnitType.Unitless;
			}
		}
	}
}
