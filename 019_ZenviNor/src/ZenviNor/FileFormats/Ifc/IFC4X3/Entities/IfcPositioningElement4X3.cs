using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{


[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
/// <summary>Abstract class that defines positioning elements apart from spatial structure providing basis for hosting of openings.
/// <p>The IfcPositioningElement identifies a set of construction elements that only exist as work objects to position and orient other construction elements. They are invisible to the finished product. Examples are grid axes, trimming lines.</p>&#xA;<p><font face="Courier New"> </font></p>
/// The positioning is two-fold:<font face="Courier New"><br/></font><font face="Courier New">1.   By the object placement, as all subtyped <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcPositioningElement.htm" target="_blank">IfcPositioningElements</a> inherit from <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcProduct.htm" target="_blank">IfcProduct</a> and thus have a generic attribute for defining its <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcObjectPlacement.htm" target="_blank">IfcObjectPlacement</a>.</font>&#xA;<p><font face="Courier New">2.   By zero or more instances of the <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/schema/ifcproductextension/lexical/ifcrelpositions.htm" target="_blank">IfcRelPositions</a> &lt;./lexical/IfcRelPositions.htm&gt; relationship, which relates the positioning element with zero or more <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcProduct.htm" target="_blank">IfcProduct</a> positioning element (being a subtype of <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcProduct.htm" target="_blank">IfcProduct</a>).</font>&#xA;<p><font face="Courier New">The IfcPositioningElement does not have an explicit Tag attribute. The optional reference designation (such as: E.E01.03) can be assigned via the explicit attribute Tag of <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcElement.htm" target="_blank">IfcElement</a>.</font>
/// <br/>&#xA;<br/>&#xA;<pre>Tags: ent, prd, sca, ihs</pre></summary>
public abstract class IfcPositioningElement4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProduct4X3
{
	private bool IsContainedIn(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelContainedInSpatialStructure4X3 relation)
	{
		var elements = relation.RelatedElements;
		
		if((elements) == (null))
		{
			return false;
		}
		
		var relatedElements = relation.RelatedElements;
		var self = this;
		return relatedElements.Contains((self));
	}

	private bool IsRelatingPositioningElementOf(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelPositions4X3 relation)
	{
		var element = relation.RelatingPositioningElement;
		
		if((element) == (null))
		{
			return false;
		}
		
		var relatingElement = relation.RelatingPositioningElement;
		var self = this;
		return (relatingElement).Equals((self));
	}

}

}
