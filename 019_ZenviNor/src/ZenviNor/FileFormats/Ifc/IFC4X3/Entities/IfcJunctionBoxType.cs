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
////Junction box type establishes the set of properties that are inherent to each occurrence of an junction box type. Thus all occurrences of a particular type share certain application semantics and properties. Each type can optionally have style information and property bundles attached to it which will be inherited by all occurrences of the type.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: Junction box type establishes the set of properties that are inherent to each occurrence of an junction box type. Thus all occurrences of a particular type share certain application semantics and properties. Each type can optionally have style information and property bundles attached to it which will be inherited by all occurrences of the type. Each occurrence of an junction box type may be featured with properties, in addition to the ones provided by the  element type.
/// If one or more property sets (IfcPropertySet) are included with an IfcTypeObject, the property set template (IfcPropertySetTemplate) also may be provided. If that template exists, the property sets must conform to those templates.
///HISTORY New entity in IFC4
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcJunctionBoxType : IfcFlowFittingType 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcJunctionBoxTypeEnum> _predefinedType; 
		/// <summary>
		///The attribute PredefinedType is used to further subdivide the type.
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
