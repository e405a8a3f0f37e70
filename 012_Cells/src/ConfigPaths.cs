/// <summary>
/// Exposes three static path strings, each joining one shared prefix constant to a pooled lookup.
/// </summary>
internal sealed class ConfigPaths {
    public static readonly string ScriptPath = StringConstants.Text05 + StringPool.Lookup(-187815368);public static readonly string ReportPath = StringConstants.Text05 + StringPool.Lookup(-187815416);public static readonly string ArchivePath = StringConstants.Text05 + StringPool.Lookup(-187815400);
}
