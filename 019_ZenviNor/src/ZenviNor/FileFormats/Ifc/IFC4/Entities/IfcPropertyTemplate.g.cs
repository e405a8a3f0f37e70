namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcPropertyTemplate : IfcPropertyTemplateDefinition
{
    private bool IsTemplateOfComplex(IfcComplexPropertyTemplate template)
    {
        { IfcComplexPropertyTemplate complexTemplate = template; if (complexTemplate.HasPropertyTemplates != null) { return complexTemplate.HasPropertyTemplates.Contains(this); } }
        return false;
    }
    private bool IsTemplateOfPropertySet(IfcPropertySetTemplate template)
    {
        { IfcPropertySetTemplate propertySetTemplate = template; if (propertySetTemplate.HasPropertyTemplates != null) { return propertySetTemplate.HasPropertyTemplates.Contains(this); } }
        return false;
    }
}
}
