using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRationalBezierCurve2X3 : IfcBezierCurve2X3
	{
		private IfcCollection<double> weightsData;
		
		
		[EntityAttribute]
		[TypeReference(TargetType = typeof(double))]
		public IfcCollection<double> WeightsData
		{
			
			get
			{
				return weightsData;
			}
			
			set
			{
				weightsData = value;
			}
			
			
		}
	}
}
