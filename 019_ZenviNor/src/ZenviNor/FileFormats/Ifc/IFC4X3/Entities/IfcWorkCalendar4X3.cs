using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enumerable = System.Linq.Enumerable;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Entity class for IfcWorkCalendar.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcWorkCalendar4X3 : IfcControl4X3
	{
		/// <summary>
		/// The attribute WorkingTimes (<see cref="IfcCollection&lt;T&gt;"/> of <see cref="IfcWorkTime4X3"/>).
		/// </summary>
		private IfcCollection<IfcWorkTime4X3> workingTimes;

		/// <summary>
		/// Gets or sets the value for attribute WorkingTimes (<see cref="IfcCollection&lt;T&gt;"/> of <see cref="IfcWorkTime4X3"/>).
		/// </summary>
		[TypeReference(TargetType = typeof(IfcWorkTime4X3))]
		[EntityAttribute]
		public IfcCollection<IfcWorkTime4X3> WorkingTimes
		{
			get
			{
				return this.workingTimes;
			}
			set
			{
				this.workingTimes = value;
			}
		}

		/// <summary>
		/// The attribute ExceptionTimes (<see cref="IfcCollection&lt;T&gt;"/> of <see cref="IfcWorkTime4X3"/>).
		/// </summary>
		private IfcCollection<IfcWorkTime4X3> exceptionTimes;

		/// <summary>
		/// Gets or sets the value for attribute ExceptionTimes (<see cref="IfcCollection&lt;T&gt;"/> of <see cref="IfcWorkTime4X3"/>).
		/// </summary>
		[TypeReference(TargetType = typeof(IfcWorkTime4X3))]
		[EntityAttribute]
		public IfcCollection<IfcWorkTime4X3> ExceptionTimes
		{
			get
			{
				return this.exceptionTimes;
			}
			set
			{
				this.exceptionTimes = value;
			}
		}

		/// <summary>
		/// The attribute PredefinedType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWorkCalendarTypeEnum4X3"/>).
		/// </summary>
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWorkCalendarTypeEnum4X3> predefinedType;

		/// <summary>
		/// Gets or sets the value for attribute PredefinedType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWorkCalendarTypeEnum4X3"/>).
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWorkCalendarTypeEnum4X3> PredefinedType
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
	}
}
