using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// A cost schedule is the controlling cost document for an IfcProject or IfcProjectLibrary.
	/// NOTE: An IfcProject or IfcProjectLibrary should not have more than one cost schedule with a controlling
	/// relationship (the concept of a main cost schedule).  All cost schedules that are related to a project with the ControlElementsFor relationship should be
	/// treaded as being of equal status.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator",  "1.0.0.0")]
	public class IfcCostSchedule : IfcControl
	{
		#region Fields
		private Types.IfcActorSelect submittedBy;
		private Types.IfcActorSelect preparedBy;
		private Types.IfcDateTimeSelect submittedOn;
		private Types.IfcLabel status;
		private IfcCollection<Types.IfcActorSelect> targetUsers;
		private Types.IfcDateTimeSelect updateDate;
		private Types.IfcIdentifier id;
		private System.Nullable<Types.IfcCostScheduleTypeEnum> predefinedType;
		#endregion

		#region Properties
		/// <summary>
		/// Reference to the individual or organizational unit from the contractor who submits the cost schedule to the client.
		/// </summary>
		[zkb]
		public Types.IfcActorSelect SubmittedBy
		{
			get
			{
				return this.submittedBy;
			}
			set
			{
				this.submittedBy = value;
			}
		}
		/// <summary>
		/// Reference to the individual or organizational unit from the client who prepared the request for cost schedule.
		/// </summary>
		[zkb]
		public Types.IfcActorSelect PreparedBy
		{
			get
			{
				return this.preparedBy;
			}
			set
			{
				this.preparedBy = value;
			}
		}
		/// <summary>
		/// Date and time at which the cost schedule has been submitted by the Contractor to the Client.
		/// </summary>
		[zkb]
		public Types.IfcDateTimeSelect SubmittedOn
		{
			get
			{
				return this.submittedOn;
			}
			set
			{
				this.submittedOn = value;
			}
		}
		/// <summary>
		/// Status of the cost schedule (e.g., as used for EU tendering regulations: pre-
		/// qualification, invitation to tender, submitted bid, rejection with unsuitable bid,
		/// rejection with unsound bid, awarded).
		/// </summary>
		[zkb]
		public Types.IfcLabel Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}
		/// <summary>
		/// The users or user groups addressed by the submitted cost schedule.
		/// </summary>
		[zkb]
		[yzj(fsyq = typeof(Types.IfcActorSelect))]
		public IfcCollection<Types.IfcActorSelect> TargetUsers
		{
			get
			{
				return this.targetUsers;
			}
			set
			{
				this.targetUsers = value;
			}
		}
		/// <summary>
		/// Latest date and time of an updating activity during the life cycle (for update
		/// management), typically associated with a status change.
		/// </summary>
		[zkb]
		public Types.IfcDateTimeSelect UpdateDate
		{
			get
			{
				return this.updateDate;
			}
			set
			{
				this.updateDate = value;
			}
		}
		/// <summary>
		/// Alphanumeric identifier of this cost schedule.
		/// </summary>
		[zkb]
		public Types.IfcIdentifier ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
		/// <summary>
		/// Predefined generic type for a cost schedule that is specified in an enumeration.
		/// </summary>
		[zkb]
		public System.Nullable<Types.IfcCostScheduleTypeEnum> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
		#endregion
	}
}
