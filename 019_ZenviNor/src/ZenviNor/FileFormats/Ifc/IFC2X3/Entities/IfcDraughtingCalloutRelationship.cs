using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Direct subtypes of <see cref="IfcEntityBase"/>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDraughtingCalloutRelationship : IfcEntityBase
	{
		private IfcLabel name;
		private IfcText description;
		private IfcDraughtingCallout relatingDraughtingCallout;
		private IfcDraughtingCallout relatedDraughtingCallout;
		[KeyAttribute]
		public IfcLabel Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		[KeyAttribute]
		public IfcText Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		[KeyAttribute]
		public IfcDraughtingCallout RelatingDraughtingCallout
		{
			get
			{
				return relatingDraughtingCallout;
			}
			set
			{
				relatingDraughtingCallout = value;
			}
		}
		[KeyAttribute]
		public IfcDraughtingCallout RelatedDraughtingCallout
		{
			get
			{
				return relatedDraughtingCallout;
			}
			set
			{
				relatedDraughtingCallout = value;
			}
		}
	}
}
