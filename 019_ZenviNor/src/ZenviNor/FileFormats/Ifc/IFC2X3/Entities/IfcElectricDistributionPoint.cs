using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Direct subtypes of <see cref="IfcFlowController"/>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcElectricDistributionPoint : IfcFlowController
	{
		private IfcElectricDistributionPointFunctionEnum? distributionPointFunction;
		private IfcLabel userDefinedFunction;
		[KeyAttribute]
		public IfcElectricDistributionPointFunctionEnum? DistributionPointFunction
		{
			get
			{
				return distributionPointFunction;
			}
			set
			{
				distributionPointFunction = value;
			}
		}
		[KeyAttribute]
		public IfcLabel UserDefinedFunction
		{
			get
			{
				return userDefinedFunction;
			}
			set
			{
				userDefinedFunction = value;
			}
		}
	}
}
