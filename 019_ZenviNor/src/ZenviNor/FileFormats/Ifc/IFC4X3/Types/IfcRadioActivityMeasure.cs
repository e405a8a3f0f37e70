using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Enums;
using ZenviNor.FileFormats.Ifc.PropertyObjects;
using ZenviNor.FileFormats.Ifc.IfcCoreExtensions;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SchemaHelper;
using ZenviNor.FileFormats.Ifc.SchemaHelper.StandardEntities;
using MessagePack;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRadioActivityMeasure : IIfcType
	{
		private double value;
		public double Value { get { return this.value; } set { this.value = value; } }
	}
}
