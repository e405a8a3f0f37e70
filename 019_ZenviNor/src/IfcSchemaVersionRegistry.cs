using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Lists only IFC_2X3 and IFC_4, in that order, as enum names.
/// </summary>
internal sealed class IfcSchemaVersionRegistry
{
    private static List<string> _versionNames;

    static IfcSchemaVersionRegistry() 
    {
        _versionNames = new List<string>();
        _versionNames.Add(IfcVersion.IFC_2X3.ToString());
        _versionNames.Add(IfcVersion.IFC_4.ToString());
    }
    /// <summary>
    /// Determines whether the specified version is a known IFC version.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <returns>
    ///   <c>true</c> if the version is known; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsKnownVersion(string version)
    {
        // The input is upper-cased before the match, so the check ignores case for names stored in
        // upper case. A null version throws.
        return _versionNames.Contains(version.ToUpper());
    }
    /// <summary>
    /// Gets the valid versions as one string.
    /// </summary>
    public static string JoinVersionNames()
    {
        // Joins the names in list order with ", ".
        return string.Join(", ", _versionNames.ToArray());
    }
}
