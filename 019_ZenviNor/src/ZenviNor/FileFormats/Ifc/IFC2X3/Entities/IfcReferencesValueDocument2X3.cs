using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcReferencesValueDocument2X3 : IfcEntityBase
	{
		private IfcDocumentSelect2X3 referencedDocument;
		private IfcCollection<IfcAppliedValue2X3> referencingValues;
		private IfcLabel2X3 name;
		private IfcText2X3 description;
		
		
		[EntityAttribute]
		public IfcDocumentSelect2X3 ReferencedDocument
		{
			
			get
			{
				return referencedDocument;
			}
			
			set
			{
				referencedDocument = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcAppliedValue2X3))]
		public IfcCollection<IfcAppliedValue2X3> ReferencingValues
		{
			
			get
			{
				return referencingValues;
			}
			
			set
			{
				referencingValues = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcLabel2X3 Name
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
		
		
		
		[EntityAttribute]
		public IfcText2X3 Description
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
	}
}
