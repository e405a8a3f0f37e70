using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcOwnerHistory2X3 : IfcEntityBase
	{
		private IfcPersonAndOrganization2X3 owningUser;

		private IfcApplication2X3 owningApplication;

		private IfcStateEnum2X3? state;

		private IfcChangeActionEnum2X3? changeAction;

		private IfcTimeStamp2X3 lastModifiedDate;

		private IfcPersonAndOrganization2X3 lastModifyingUser;

		private IfcApplication2X3 lastModifyingApplication;

		private IfcTimeStamp2X3 creationDate;

		[EntityAttribute]
		public IfcPersonAndOrganization2X3 OwningUser
		{
			get
			{
				return owningUser;
			}
			set
			{
				owningUser = value;
			}
		}

		[EntityAttribute]
		public IfcApplication2X3 OwningApplication
		{
			get
			{
				return owningApplication;
			}
			set
			{
				owningApplication = value;
			}
		}

		[EntityAttribute]
		public IfcStateEnum2X3? State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		[EntityAttribute]
		public IfcChangeActionEnum2X3? ChangeAction
		{
			get
			{
				return changeAction;
			}
			set
			{
				changeAction = value;
			}
		}

		[EntityAttribute]
		public IfcTimeStamp2X3 LastModifiedDate
		{
			get
			{
				return lastModifiedDate;
			}
			set
			{
				lastModifiedDate = value;
			}
		}

		[EntityAttribute]
		public IfcPersonAndOrganization2X3 LastModifyingUser
		{
			get
			{
				return lastModifyingUser;
			}
			set
			{
				lastModifyingUser = value;
			}
		}

		[EntityAttribute]
		public IfcApplication2X3 LastModifyingApplication
		{
			get
			{
				return lastModifyingApplication;
			}
			set
			{
				lastModifyingApplication = value;
			}
		}

		[EntityAttribute]
		public IfcTimeStamp2X3 CreationDate
		{
			get
			{
				return creationDate;
			}
			set
			{
				creationDate = value;
			}
		}
	}
}
