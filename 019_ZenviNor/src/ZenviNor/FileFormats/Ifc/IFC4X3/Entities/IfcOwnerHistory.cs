using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Defines an owner history entry, which may be assigned to any object using the OwnerHistory attribute. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOwnerHistory : IfcEntityBase													
	{
		private IfcPersonAndOrganization owningUser;
		private IfcApplication owningApplication;
		private IfcStateEnum? state;
		private IfcChangeActionEnum? changeAction;
		private IfcTimeStamp lastModifiedDate;
		private IfcPersonAndOrganization lastModifyingUser;
		private IfcApplication lastModifyingApplication;
		private IfcTimeStamp creationDate;
		/// <summary>
		/// Get or set OwningUser attribute of IfcOwnerHistory entity
		/// <para> The person/organization responsible for the actions represented by this IfcOwnerHistory.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPersonAndOrganization OwningUser
		{
			get { return this.owningUser; }
			set { this.owningUser = value; }
		}
		/// <summary>
		/// Get or set OwningApplication attribute of IfcOwnerHistory entity
		/// <para> The application program that was used to respond to the action represented 
		/// by this IfcOwnerHistory by the &quot;OwningUser&quot;.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcApplication OwningApplication
		{
			get { return this.owningApplication; }
			set { this.owningApplication = value; }
		}
		/// <summary>
		/// Get or set State attribute of IfcOwnerHistory entity
		/// <para> An attribute used for identifying any constraints related to the readiness and 
		/// conditions related to the use of the object, to which such an owning history is 
		/// assigned. This may be used to represent a project phase or the approval state.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcStateEnum? State
		{
			get { return this.state; }
			set { this.state = value; }
		}
		/// <summary>Used to denote the type of action to which such an owning history is assigned.</summary>
		[IfcProperty]
		public IfcChangeActionEnum? ChangeAction
		{
			get { return this.changeAction; }
			set { this.changeAction = value; }
		}
		/// <summary>Date/time of the latest relevant change.</summary>
		[IfcProperty]
		public IfcTimeStamp LastModifiedDate
		{
			get { return this.lastModifiedDate; }
			set { this.lastModifiedDate = value; }
		}
		/// <summary>The person/organization who carried out the latest modification.</summary>
		[IfcProperty]
		public IfcPersonAndOrganization LastModifyingUser
		{
			get { return this.lastModifyingUser; }
			set { this.lastModifyingUser = value; }
		}
		/// <summary>The application program that was used to carry out the latest modification.</summary>
		[IfcProperty]
		public IfcApplication LastModifyingApplication
		{
			get { return this.lastModifyingApplication; }
			set { this.lastModifyingApplication = value; }
		}
		/// <summary>Date/time of creation of the owner history entry.</summary>
		[IfcProperty]
		public IfcTimeStamp CreationDate
		{
			get { return this.creationDate; }
			set { this.creationDate = value; }
		}
	}
}
