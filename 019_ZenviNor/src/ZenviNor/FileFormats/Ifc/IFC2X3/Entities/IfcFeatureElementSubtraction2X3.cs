using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>An <c>IfcFeatureElement</c> is any physical or non-physical feature that is related to one or more <c>IfcElement</c> occurrences. Features may be used for shape aspects, where they have a non-identical relation with one and only one element (i.e. the geometric feature is part of the same shape definition). Features may also be used to define elements in their own right, where they may be related with zero to many elements (e.g. space).  An <c>IfcFeatureElement</c> has a single axis placement to locate the feature within the element, along with an optional <c>IfcProductDefinitionShape</c>, which may have multiple representations to define its appearance.</para>
	///</summary>
	///<remarks>
	///<para></para><para> 
	///The most typical feature elements are openings or projections that are used to cut openings into a wall or add projections to a column, document the fact that windows or doors are placed into an opening, and so on. All instances of <c>IfcFeatureElement</c> have a geometric representation, and more often than not, also a material association, which in most cases reflects the material of the element the feature is subtracted from or added to (e.g. <c>IfcOpeningElement</c> may materially reflect either a hole or the material of window or door element placed into the opening). 
	///</para><para> 
	///For all subtype of feature elements a projection direction, i.e. the direction perpendicular to surface from where the feature is projecting/being added, and a depth expanded from this surface is recommended to be defined. If the feature is subtracted or projected across the complete element extend, value .UNSET. is used for the depth attribute. The precise direction of the projection is derived by the axis and the nominal surface of the feature placement. If the nominal surface is bi-directional, i.e. the feature is symmetric to the nominal surface, then the axis3 vector of <c>IfcAxis2Placement3D</c> (the vector used to define the nominal surface) defines the positive projection direction. This type of feature element may have two distinct values for the depth attribute, one value for projecting in the positive direction, and a second value for projecting in the negative direction. 
	///</para><para> 
	///If the nominal surface of the feature placement is uni-directional, i.e. the feature is offset to one side of the nominal surface, then the axis3 vector of the feature's local axis placement defines the forward projection. If the feature is built in the opposite direction it is represented by a one directional opening element as well. In that case, however, the attribute PredefinedType of IfcOpeningElement with value .RECESS. should be set, which will give an indication that the opening element has been reversed. 
	///</para><para> 
	///The feature element relates to one or more building elements through the <c>:wikilink:PROJECTSELEMENT</c> relationship. The assignment of the feature is unique for the application domain. Features are often used to separate the spatial nature of the element (to support clash detection) and identify where a geometric shape modification is part of a geometric representation, and an element in its own right (not being part of a representation) (e.g. <c>IfcCableCarrierFitting</c>).   
	///</para><para> 
	///Note that the interpretation of an opening can be different depending upon the fact whether it is related to an element type (<c>IfcElementType</c>) or an element occurrence (<c>IfcElement</c>). An opening related to the type of an element (e.g. door, curtain wall, etc.) is considered to be a "void", i.e. an area that is walkthrough. An Opening related to an occurrence of an element (e.g. a described instance of door, curtain wall, etc.) is considered to be a "hole in an element", i.e. an area that is not walkthrough.   
	///</para><para> 
	///Note that the ability to instantiate <c>IfcFeatureElement</c> has been depreciated. <c>IfcFeatureElement</c> has however not been declared as an abstract base class to avoid the obligatory breakdown of existing files that have correctly created <c>IfcFeatureElement</c> instances. It is strongly recommended, however, that new implementations do not instantiate <c>IfcFeatureElement</c> but only the subtypes <c>IfcFeatureElementAddition</c> or <c>IfcFeatureElementSubtraction</c>.   
	///</para><para> 
	///Tag: feature.element       File revisions: 
	///</para><para>     IFC R2.0 No specific implementation methods have been documented. 
	///    IFC R1.5 Deprecated entity, see <c>IfcFeatureElementSubtraction</c> for opening feature elements and <c>IfcFeatureElementAddition</c> for projecting feature element. </para>
	///</remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcFeatureElementSubtraction2X3 : IfcFeatureElement2X3
	{
		///<summary>
		///<para>The inverse relationship <c>VoidsElement</c> defines the zero to many <c>IfcRelVoidsElement</c> that reference the feature element.</para>
		///</summary>
		///<remarks>
		///<para> 
		///The use of the relationship IfcRelVoidsElement is optional, serving developers that wish to control the explicit assignment of the feature element. It should not be used (i.e. set to empty), if the <c>IfcRelProjectsElement</c> relationship is used to assign that feature. Applications that wish to determine the linked elements need to check for the case statement, which is indicated by IfcRelVoidsElement.RelatedOpeningElement, in order to evaluate the relationship properly.    
	///</para>
	///</remarks>
		private bool IsVoidingElement(IfcRelVoidsElement2X3 relation)
		{
			return (relation.RelatedOpeningElement.Equals(this));
		}
	}
}
