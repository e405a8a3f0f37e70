using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using ZenviNor.FileFormats.IFC.IFC2X3;
	using ZenviNor;
	using ZenviNor.FileFormats.Ifc;
	using ZenviNor.FileFormats.Ifc.IFC2X3;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;

	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTask : IfcProcess
	{
		private IfcIdentifier taskId;
		private IfcLabel status;
		private IfcLabel workMethod;
		private bool isMilestone;
		private long priority;
		[CustomAttribute]
		public IfcIdentifier TaskId
		{
			get
			{
				return taskId;
			}
			set
			{
				taskId = value;
			}
		}
		[CustomAttribute]
		public IfcLabel Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}
		[CustomAttribute]
		public IfcLabel WorkMethod
		{
			get
			{
				return workMethod;
			}
			set
			{
				workMethod = value;
			}
		}
		[CustomAttribute]
		public bool IsMilestone
		{
			get
			{
				return isMilestone;
			}
			set
			{
				isMilestone = value;
			}
		}
		[CustomAttribute]
		public long Priority
		{
			get
			{
				return priority;
			}
			set
			{
				priority = value;
			}
		}
	} // IfcTask
}
