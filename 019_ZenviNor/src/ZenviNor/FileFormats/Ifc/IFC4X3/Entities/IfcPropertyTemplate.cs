using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcPropertyTemplate provides the structural template used for placement of a Property or Quantity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPropertyTemplate : IfcPropertyTemplateDefinition
    {
        private bool IsPartOfComplexTemplate(IfcComplexPropertyTemplate template)
        {
            if (template.HasPropertyTemplates != null)
            {
                return template.HasPropertyTemplates.Contains(this);
            }
            return false;
        }
        private bool IsPartOfPropertySetTemplate(IfcPropertySetTemplate template)
        {
            if (template.HasPropertyTemplates != null)
            {
                return template.HasPropertyTemplates.Contains(this);
            }
            return false;
        }
    }
}
