using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionReinforcementProperties4X3 : IfcPreDefinedProperties4X3
    {
		private IfcLengthMeasure4X3 longitudinalStartPosition;

		private IfcLengthMeasure4X3 longitudinalEndPosition;

		private IfcLengthMeasure4X3 transversePosition;

		private IfcReinforcingBarRoleEnum4X3? reinforcementRole;

		private IfcSectionProperties4X3 sectionDefinition;

		private IfcCollection<IfcReinforcementBarProperties4X3> crossSectionReinforcementDefinitions;

		[EntityAttribute]
		public IfcLengthMeasure4X3 LongitudinalStartPosition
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

		[EntityAttribute]
		public IfcLengthMeasure4X3 LongitudinalEndPosition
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

		[EntityAttribute]
		public IfcLengthMeasure4X3 TransversePosition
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

		[EntityAttribute]
		public IfcReinforcingBarRoleEnum4X3? ReinforcementRole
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

		[EntityAttribute]
		public IfcSectionProperties4X3 SectionDefinition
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

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcReinforcementBarProperties4X3))]
		public IfcCollection<IfcReinforcementBarProperties4X3> CrossSectionReinforcementDefinitions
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
