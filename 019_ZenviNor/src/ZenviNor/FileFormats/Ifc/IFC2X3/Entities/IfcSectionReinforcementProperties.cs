using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSectionReinforcementProperties : IfcEntityBase
	{
		private IfcLengthMeasure longitudinalStartPosition;
		private IfcLengthMeasure longitudinalEndPosition;
		private IfcLengthMeasure transversePosition;
		private IfcReinforcingBarRoleEnum? reinforcementRole;
		private IfcSectionProperties sectionDefinition;
		private IfcCollection<IfcReinforcementBarProperties> crossSectionReinforcementDefinitions;
		[zkb]
		public IfcLengthMeasure LongitudinalStartPosition
		{
			get
			{
				return longitudinalStartPosition;
			}
			set
			{
				longitudinalStartPosition = value;
			}
		}
		[zkb]
		public IfcLengthMeasure LongitudinalEndPosition
		{
			get
			{
				return longitudinalEndPosition;
			}
			set
			{
				longitudinalEndPosition = value;
			}
		}
		[zkb]
		public IfcLengthMeasure TransversePosition
		{
			get
			{
				return transversePosition;
			}
			set
			{
				transversePosition = value;
			}
		}
		[zkb]
		public IfcReinforcingBarRoleEnum? ReinforcementRole
		{
			get
			{
				return reinforcementRole;
			}
			set
			{
				reinforcementRole = value;
			}
		}
		[zkb]
		public IfcSectionProperties SectionDefinition
		{
			get
			{
				return sectionDefinition;
			}
			set
			{
				sectionDefinition = value;
			}
		}
		[zkb]
		[yzj(fsyq = typeof(IfcReinforcementBarProperties))]
		public IfcCollection<IfcReinforcementBarProperties> CrossSectionReinforcementDefinitions
		{
			get
			{
				return crossSectionReinforcementDefinitions;
			}
			set
			{
				crossSectionReinforcementDefinitions = value;
			}
		}
	}
}
