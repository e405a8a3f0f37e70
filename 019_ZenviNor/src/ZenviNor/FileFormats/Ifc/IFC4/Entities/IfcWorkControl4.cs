using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>An IfcWorkControl is an abstract control used to manage the progress of construction work, holding its creation date, creators, purpose, duration, total float, start and finish time.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public abstract class IfcWorkControl4 : IfcControl4
	{
		private IfcDateTime4 creationDate;
		private IfcCollection<IfcPerson4> creators;
		private IfcLabel4 purpose;
		private IfcDuration4 duration;
		private IfcDuration4 totalFloat;
		private IfcDateTime4 startTime;
		private IfcDateTime4 finishTime;

		[EntityAttribute]
		public IfcDateTime4 CreationDate { get => creationDate; set => creationDate = value; }
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPerson4))]
		public IfcCollection<IfcPerson4> Creators { get => creators; set => creators = value; }
		[EntityAttribute]
		public IfcLabel4 Purpose { get => purpose; set => purpose = value; }
		[EntityAttribute]
		public IfcDuration4 Duration { get => duration; set => duration = value; }
		[EntityAttribute]
		public IfcDuration4 TotalFloat { get => totalFloat; set => totalFloat = value; }
		[EntityAttribute]
		public IfcDateTime4 StartTime { get => startTime; set => startTime = value; }
		[EntityAttribute]
		public IfcDateTime4 FinishTime { get => finishTime; set => finishTime = value; }
	}
}
