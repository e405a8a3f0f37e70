using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCostSchedule2X3 : IfcControl2X3
	{
		private IfcActorSelect2X3 m_submittedBy;

		private IfcActorSelect2X3 m_preparedBy;

		private IfcDateTimeSelect2X3 m_submittedOn;

		private IfcLabel2X3 m_status;

		private IfcCollection<IfcActorSelect2X3> m_targetUsers;

		private IfcDateTimeSelect2X3 m_updateDate;

		private IfcIdentifier2X3 m_id;

		private IfcCostScheduleTypeEnum2X3? m_predefinedType;

		[EntityAttribute]
		public IfcActorSelect2X3 SubmittedBy
		{
			get
			{
				return m_submittedBy;
			}
			set
			{
				m_submittedBy = value;
			}
		}

		[EntityAttribute]
		public IfcActorSelect2X3 PreparedBy
		{
			get
			{
				return m_preparedBy;
			}
			set
			{
				m_preparedBy = value;
			}
		}

		[EntityAttribute]
		public IfcDateTimeSelect2X3 SubmittedOn
		{
			get
			{
				return m_submittedOn;
			}
			set
			{
				m_submittedOn = value;
			}
		}

		[EntityAttribute]
		public IfcLabel2X3 Status
		{
			get
			{
				return m_status;
			}
			set
			{
				m_status = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcActorSelect2X3))]
		public IfcCollection<IfcActorSelect2X3> TargetUsers
		{
			get
			{
				return m_targetUsers;
			}
			set
			{
				m_targetUsers = value;
			}
		}

		[EntityAttribute]
		public IfcDateTimeSelect2X3 UpdateDate
		{
			get
			{
				return m_updateDate;
			}
			set
			{
				m_updateDate = value;
			}
		}

		[EntityAttribute]
		public IfcIdentifier2X3 ID
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		[EntityAttribute]
		public IfcCostScheduleTypeEnum2X3? PredefinedType
		{
			get
			{
				return m_predefinedType;
			}
			set
			{
				m_predefinedType = value;
			}
		}
	}
}
