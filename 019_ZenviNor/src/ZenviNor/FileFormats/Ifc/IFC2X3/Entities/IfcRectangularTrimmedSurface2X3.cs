using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRectangularTrimmedSurface2X3 : IfcBoundedSurface2X3
	{
		private IfcSurface2X3 basisSurface;
		private IfcParameterValue2X3 u1;
		private IfcParameterValue2X3 v1;
		private IfcParameterValue2X3 u2;
		private IfcParameterValue2X3 v2;
		private bool usense;
		private bool vsense;
		
		
		[EntityAttribute]
		public IfcSurface2X3 BasisSurface
		{
			
			get
			{
				return basisSurface;
			}
			
			set
			{
				basisSurface = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcParameterValue2X3 U1
		{
			
			get
			{
				return u1;
			}
			
			set
			{
				u1 = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcParameterValue2X3 V1
		{
			
			get
			{
				return v1;
			}
			
			set
			{
				v1 = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcParameterValue2X3 U2
		{
			
			get
			{
				return u2;
			}
			
			set
			{
				u2 = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcParameterValue2X3 V2
		{
			
			get
			{
				return v2;
			}
			
			set
			{
				v2 = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public bool Usense
		{
			
			get
			{
				return usense;
			}
			
			set
			{
				usense = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public bool Vsense
		{
			
			get
			{
				return vsense;
			}
			
			set
			{
				vsense = value;
			}
			
			
		}
	}
}
