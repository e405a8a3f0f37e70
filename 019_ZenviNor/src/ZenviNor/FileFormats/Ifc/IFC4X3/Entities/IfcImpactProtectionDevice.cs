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
////An element placed at the outer boundary of the housing which protects its content against impact.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: An ImpactProtectionDevice is a device which might be placed around the outer boundary of a building or building element, acting as a shield and protecting the building or the element against impact, or around a non-building element to protect from damaging.
///HISTORY New entity in IFC4.3.1.0
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcImpactProtectionDevice : IfcElementComponent 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcImpactProtectionDeviceTypeEnum> _predefinedType; 
		/// <summary>
		///Identifies the predefined types of an impact protection  element from which the type required may be set.
		///This attribute is an override of the PredefinedType attribute that is inherited from IfcObject.
		/// </summary>
		[PropertyInfo]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcImpactProtectionDeviceTypeEnum> PredefinedType 
		{
			 get => _predefinedType;
			 set => _predefinedType = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
