using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{


[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
/// <summary>Ports are used to connect Distribution flow elements. The ports here allow to explicitly specify the ports of Distribution flow elements and connect the ports using the <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/schema/ifcsharedbldgserviceelements/lexical/ifcrelconnectsports.htm" target="_blank">IfcRelConnectsPorts</a> &lt;./lexical/IfcRelConnectsPorts.htm&gt; thus allowing for a much more accurate building services network.
/// <br/>&#xA;<br/>&#xA;<pre>Tags: ent, ses, sbe, dom, cad</pre></summary>
public abstract class IfcPort4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProduct4X3
{
	private bool IsRelatingPortOfElement(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsPortToElement4X3 relation)
	{
		var port = relation.RelatingPort;
		
		if((port) == (null))
		{
			return false;
		}
		
		var relatingPort = relation.RelatingPort;
		var self = this;
		return (relatingPort).Equals((self));
	}

	private bool IsRelatedPortOf(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsPorts4X3 relation)
	{
		var port = relation.RelatedPort;
		
		if((port) == (null))
		{
			return false;
		}
		
		var relatedPort = relation.RelatedPort;
		var self = this;
		return (relatedPort).Equals((self));
	}

	private bool IsRelatingPortOf(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsPorts4X3 relation)
	{
		var port = relation.RelatingPort;
		
		if((port) == (null))
		{
			return false;
		}
		
		var relatingPort = relation.RelatingPort;
		var self = this;
		return (relatingPort).Equals((self));
	}

}

}
