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
////The interceptor type is the predefined collection of all common properties and property sets that are applied to a set of similar interceptor elements.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: The interceptor establishes the set of properties that are inherent to each occurrence of an interceptor type. Thus, all occurrences of a particular type share certain application semantics and bulk properties. Each type can optionally have style information and bulk property bundles attached to it which will be inherited by all occurrences of the type.
///HISTORY New entity in IFC4
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcInterceptorType : IfcFlowTreatmentDeviceType 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterceptorTypeEnum> _predefinedType; 
		/// <summary>
		///Identifies the predefined types of an interceptor element from which the type required may be set.
		/// If the attribute is provided, use of the predefined type, value USERDEFINED should be avoided.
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
