namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSanitaryTerminal Class
/// </summary>
/// <remarks>
/// <para>A <strong>IfcSanitaryTerminal</strong> is a flow terminal designed for the entry or exit of water or liquid waste. The supply system may also be connected to other equipment, e.g. heating or cooling, in which case water is being supplied via the distribution system to the sanitary terminal, but not deliberately taken away from further use in the distribution system.
/// </para>
/// <para><span align="center">
/// Sanitary Terminal Schematic Diagram 
/// <p><img src="figures/IfcSanitaryTerminal_schematic.gif" width="488" height="N/A" border="0" alt="Image: IfcSanitaryTerminal_schematic.gif" name="GRAPHICS1"></p></span>
/// </para>
/// <para><a href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcsanitaryterminal-definitions-predefinedtype.htm">Predefined Types</a> currently defined include:
/// </para>
/// <ul>
/// <li><p>BASIN - basin style sanitary terminal, e.g. as found in bathrooms, lavatories.</p>
/// </li>
/// <li><p>BATH - bath style sanitary terminal, as found in bathrooms.</p>
/// </li>
/// <li><p>BIDET - bidet style sanitary terminal, as found in bathrooms.</p>
/// </li>
/// <li><p>CISTERN - used for flushing WCs or urinals.
/// </p>
/// </li>
/// <li><p>SHOWER - shower style sanitary terminal, as found in bathrooms and showers. 
/// </p>
/// </li>
/// <li><p>SINK - sink style sanitary terminal, as found in kitchens and rest rooms.</p>
/// </li>
/// <li><p>SANITARYFOUNTAIN - portable fountain style water basin, e.g. as found in public spaces, restaurants.</p>
/// </li>
/// <li><p>TOILETPAN - toilet pan or bowl style sanitary terminal, as found in bathrooms, rest rooms.</p>
/// </li>
/// <li><p>URINAL - urinal bowl style sanitary terminal, as found in rest rooms.</p>
/// </li>
/// <li><p>WASHHANDBASIN - washing hand basin style sanitary terminal, as found in bathrooms and rest rooms.</p>
/// </li>
/// <li><p>WCSEAT - toilet seat which is fixed to a toilet pan.</p>
/// </li>
/// <li><p>USERDEFINED - user defined sanitary terminal, with the exact supply type to be specified by either having additional property sets, a type or a style assigned.</p>
/// </li>
/// <li><p>NOTDEFINED - undefined sanitary terminal type.</p>
/// </li>
/// </ul>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSanitaryTerminal : IfcFlowTerminal
{
    private IfcSanitaryTerminalTypeEnum? predefinedType;

    /// <summary>
    /// Identifies what particular type of sanitary terminal this is, in order to distinguish between different occurrences of for instance basin, bath or toilet pan.
    /// </summary>
    /// <remarks>
    /// <para>If predefined type is not set or not a predefined type, then the attribute <code>ObjectType</code> shall be given. In case the type is given by a string then the attribute <code>ObjectType</code> might be provided to include a sub-typing by an enumeration.
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcSanitaryTerminalTypeEnum? PredefinedType
    {
        get { return predefinedType; }
        set { predefinedType = value; }
    }
}
