using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRectangleHollowProfileDef2X3 : IfcRectangleProfileDef2X3
	{
		private IfcPositiveLengthMeasure2X3 wallThickness;
		private IfcPositiveLengthMeasure2X3 innerFilletRadius;
		private IfcPositiveLengthMeasure2X3 outerFilletRadius;
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 WallThickness
		{
			
			get
			{
				return wallThickness;
			}
			
			set
			{
				wallThickness = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 InnerFilletRadius
		{
			
			get
			{
				return innerFilletRadius;
			}
			
			set
			{
				innerFilletRadius = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 OuterFilletRadius
		{
			
			get
			{
				return outerFilletRadius;
			}
			
			set
			{
				outerFilletRadius = value;
			}
			
			
		}
	}
}
