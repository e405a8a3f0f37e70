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
	/// Entity class for IfcWindowType.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcWindowType4X3 : IfcBuiltElementType4X3
	{
		/// <summary>
		/// The attribute PredefinedType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypeEnum4X3"/>).
		/// </summary>
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypeEnum4X3> predefinedType;

		/// <summary>
		/// Gets or sets the value for attribute PredefinedType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypeEnum4X3"/>).
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypeEnum4X3> PredefinedType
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

		/// <summary>
		/// The attribute PartitioningType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypePartitioningEnum4X3"/>).
		/// </summary>
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypePartitioningEnum4X3> partitioningType;

		/// <summary>
		/// Gets or sets the value for attribute PartitioningType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypePartitioningEnum4X3"/>).
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWindowTypePartitioningEnum4X3> PartitioningType
		{
			get
			{
				return this.partitioningType;
			}
			set
			{
				this.partitioningType = value;
			}
		}

		/// <summary>
		/// The attribute ParameterTakesPrecedence (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3 parameterTakesPrecedence;

		/// <summary>
		/// Gets or sets the value for attribute ParameterTakesPrecedence (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3 ParameterTakesPrecedence
		{
			get
			{
				return this.parameterTakesPrecedence;
			}
			set
			{
				this.parameterTakesPrecedence = value;
			}
		}

		/// <summary>
		/// The attribute UserDefinedPartitioningType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 userDefinedPartitioningType;

		/// <summary>
		/// Gets or sets the value for attribute UserDefinedPartitioningType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 UserDefinedPartitioningType
		{
			get
			{
				return this.userDefinedPartitioningType;
			}
			set
			{
				this.userDefinedPartitioningType = value;
			}
		}
	}
}
