using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcIrregularTimeSeriesValue : IfcEntityBase
	{
		
		private IfcDateTimeSelect _timeStamp;
		private IfcCollection<IfcValue> _listValues;
		
		[EntityAttributeAttribute]
		public IfcDateTimeSelect TimeStamp
		{
			get
			{
				return _timeStamp;
			}
			set
			{
				_timeStamp = value;
			}
		}
		
		[EntityAttributeAttribute]
		[InverseAttributeAttribute(typeof(IfcValue))]
		public IfcCollection<IfcValue> ListValues
		{
			get
			{
				return _listValues;
			}
			set
			{
				_listValues = value;
			}
		}
	}
} 
