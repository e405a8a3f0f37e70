// IfcPort
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// This entity defines any physical interface point between two physical elements, or between a physical element and a type of environment, or between adjacent spaces.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcPort : IfcProduct
{

	#region IfcPort.IsContainedIn
	private bool IsContainedIn(IfcRelConnectsPortToElement relConnectsPortToElement)
	{
		return relConnectsPortToElement.RelatingPort != null ? relConnectsPortToElement.RelatingPort.Equals(this) : false;
	}
	#endregion

	#region IfcPort.IsConnectedFrom
	private bool IsConnectedFrom(IfcRelConnectsPorts connectsPorts)
	{
		return connectsPorts.RelatedPort != null ? connectsPorts.RelatedPort.Equals(this) : false;
	}
	#endregion

	#region IfcPort.IsConnectedTo
	private bool IsConnectedTo(IfcRelConnectsPorts relConnectsPorts)
	{
		return relConnectsPorts.RelatingPort != null ? relConnectsPorts.RelatingPort.Equals(this) : false;
	}
	#endregion

}
