using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// <summary>
	///     <p>
	///         <p>
	///             <div class="definitions">
	///                 <div class="definition">
	///                     <strong>
	///                         IfcPropertyTemplate4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// Defines a property template, in which property template may be either a simple property template IfcSimplePropertyTemplate that
	/// defines primitive property value, or an enumerated property template IfcSimplePropertyTemplate or a table property
	/// template IfcComplexPropertyTemplate.
	/// </p>
	///                         </p>
	///                     </div>
	///                 </div>
	///             </div>
	///         </p>
	///     </p>
	/// </summary>
	/// 
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcPropertyTemplate4 : IfcPropertyTemplateDefinition4
	{
		private bool HasPropertyTemplatesPropertySetTemplate2HasPropertyTemplateDefinition1(IfcPropertySetTemplate4 hndl)
		{
			IfcPropertySetTemplate4 setTemplate = hndl;
			if ((null == setTemplate.HasPropertyTemplates))
			{
				return false;
			}
			else
			{
				IfcPropertySetTemplate4 owner = hndl;
				IfcCollection<IfcPropertyTemplate4> templates = owner.HasPropertyTemplates;
				IfcPropertyTemplate4 self = this;
				bool contains = templates.Contains(self);
				return contains;
			}
		}

		private bool HasPropertyTemplatesComplexPropertyTemplate4HasPropertyTemplateDefinition1(IfcComplexPropertyTemplate4 hndl)
		{
			IfcComplexPropertyTemplate4 complexTemplate = hndl;
			if ((null == complexTemplate.HasPropertyTemplates))
			{
				return false;
			}
			else
			{
				IfcComplexPropertyTemplate4 owner = hndl;
				IfcCollection<IfcPropertyTemplate4> templates = owner.HasPropertyTemplates;
				IfcPropertyTemplate4 self = this;
				bool contains = templates.Contains(self);
				return contains;
			}
		}
	}
}
