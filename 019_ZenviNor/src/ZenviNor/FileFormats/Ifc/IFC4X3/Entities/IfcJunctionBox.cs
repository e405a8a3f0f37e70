//- ReSharper disable All
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcEnums;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcTypes;
using System;
using System.Linq;
using System.Reflection;
using ZenviNor.FileFormats.Ifc.IfcUtils.Implementation;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using static IfcGUID;
////<summary>
////A container that may contain wiring or conduits, and several breakers for different electrical circuits that power lights, fans, and sockets.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: A junction box contains junctions, defined in the domain of electrical engineering (IfcElectricalDomain). The junction of electrical connections are defined in an abstract distribution element (IfcDistributionElement) that in this case is a flow fitting (IfcFlowFitting). A junction box impedes wires.
/// NOTE This element can be decomposed by flow segments (IfcFlowSegment) and/or flow terminals (IfcTerminal) that are connected (IfcRelConnectsPorts).
/// HISTORY New entity in IFC4.
///</para>
///<para>
/// Formal Propositions (pre-defined):
///| | Rule Label | Rule Expression |
///|1 | CorrectPredefinedType | If IfcObject.PredefinedType equals to USERDEFINED then IfcObject.ObjectType shall be given |
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcJunctionBox : IfcFlowFitting 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcJunctionBoxTypeEnum> _predefinedType; 
		/// <summary>
		///Identifies the predefined types of a distribution flow element element from which the type required may be set.
		///This attribute is an override of the PredefinedType attribute that is inherited from IfcObject.
		/// </summary>
		[PropertyInfo]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcJunctionBoxTypeEnum> PredefinedType 
		{
			 get => _predefinedType;
			 set => _predefinedType = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
