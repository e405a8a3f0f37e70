using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcImageTexture : IfcSurfaceTexture
	{
		
		private IfcIdentifier _urlReference;
		
		[EntityAttributeAttribute]
		public IfcIdentifier UrlReference
		{
			get
			{
				return _urlReference;
			}
			set
			{
				_urlReference = value;
			}
		}
	}
} 
