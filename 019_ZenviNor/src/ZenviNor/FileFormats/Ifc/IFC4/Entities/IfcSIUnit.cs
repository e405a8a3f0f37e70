namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSIUnit Class
/// </summary>
/// <remarks><para>This entity and its supertypes define a single unit based on the International System of Units. A definition of the base units for this system is given in the ISO standard ISO 1000. An example of a unit given in this system is the joule (J).
/// </para>
/// <para>HISTORY NOTE Entity definition [451] and figure 33 [211] revised for new type definitions and schema reorganisation at IFC Release 2.X. </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSIUnit : IfcNamedUnit
{
    private IfcSIPrefix? prefix;
    private IfcSIUnitName? name;

    /// <summary>
    /// Decimal prefix indicating multiples or submultiples of a unit. The supported list of prefixes is defined by the ISO standard ISO 1000. 
    /// </summary>
    [SchemaAttr]
    public IfcSIPrefix? Prefix
    {
        get { return prefix; }
        set { prefix = value; }
    }

    /// <summary>
    /// Name of the SI unit without prefix, e.g. gram for kilogram (SI base unit for mass). 
    /// </summary>
    [SchemaAttr]
    public IfcSIUnitName? Name
    {
        get { return name; }
        set { name = value; }
    }
}
