using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class LocalizedStrings3
{
    private static ResourceManager resourceManager;

    private static CultureInfo culture;

    internal LocalizedStrings3()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (ReferenceEquals(LocalizedStrings3.resourceManager, null))
        {
            LocalizedStrings3.resourceManager = new ResourceManager(StringTable.Lookup(678690861), typeof(LocalizedStrings3).Assembly);
        }

        return LocalizedStrings3.resourceManager;
    }

    internal static CultureInfo GetCulture() => LocalizedStrings3.culture;

    internal static void SetCulture(CultureInfo a) => LocalizedStrings3.culture = a;

    internal static string GetPrimaryMessage() => LocalizedStrings3.GetResourceManager().GetString(StringTable.Lookup(678703173), LocalizedStrings3.culture);

    internal static string GetSecondaryMessage() => LocalizedStrings3.GetResourceManager().GetString(StringTable.Lookup(678690874), LocalizedStrings3.culture);

    internal static string GetTertiaryMessage() => LocalizedStrings3.GetResourceManager().GetString(StringTable.Lookup(678705059), LocalizedStrings3.culture);
}
