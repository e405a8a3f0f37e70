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
////Impact protection element type that may be used to establish grouping associations applied in clause 8.2 including the properties that apply to the grouped protection elements. In some cases, property set definitions are included within the type type.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: The impact protection element type establishes the set of properties that are inherent to each instance of the type. Thus all occurrences of a particular type share certain application semantics and properties. Each type can optionally have style information and property bundles attached to it which will be inherited by all occurrences of the type. Each occurrence of an impact protection element type may be featured with properties, in addition to the ones provided by the  element type.
/// If one or more property sets (IfcPropertySet) are included with an impact protection element type, the property set template (IfcPropertySetTemplate) also may be provided. If that template exists, the property sets shall conform to those templates.
///NOTE In former IFC releases, a corresponding predefined type was not available	
///HISTORY New entity in IFC4.3.1.0
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcImpactProtectionDeviceType : IfcElementComponentType 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcImpactProtectionDeviceTypeEnum> _predefinedType; 
		/// <summary>
		///The attribute PredefinedType is used to further subdivide the impact protection element type.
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
