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
////A removal device for inadvertently ingested substances from a fluid or gas flow (such as a silencer or a trap).
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: An interceptor is a device to remove small, normally undesired, substances from a fluid flow or a gas flow.
///HISTORY New entity in IFC4.
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcInterceptor : IfcFlowTreatmentDevice 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterceptorTypeEnum> _predefinedType; 
		/// <summary>
		///Identifies the predefined types of an interceptor element from which the type required may be set.
		///This attribute is an override of the PredefinedType attribute that is inherited from IfcObject.
		/// </summary>
		[PropertyInfo]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterceptorTypeEnum> PredefinedType 
		{
			 get => _predefinedType;
			 set => _predefinedType = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
