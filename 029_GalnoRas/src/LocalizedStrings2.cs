[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
internal sealed class LocalizedStrings2 {
    private static System.Resources.ResourceManager resourceManager;
    private static System.Globalization.CultureInfo culture;
    internal LocalizedStrings2() {
    }
    internal static System.Resources.ResourceManager GetResourceManager() {
        if (resourceManager == null) {
            resourceManager = new System.Resources.ResourceManager(StringTable.Lookup(678703176), typeof(LocalizedStrings2).Assembly);
        }
        return resourceManager;
    }
    internal static System.Globalization.CultureInfo GetCulture() {
        return culture;
    }
    internal static void SetCulture(System.Globalization.CultureInfo value) {
        culture = value;
    }
    internal static string GetPrimaryText() {
        return GetResourceManager().GetString(StringTable.Lookup(678703173), culture);
    }
    internal static string GetSecondaryText() {
        return GetResourceManager().GetString(StringTable.Lookup(678705059), culture);
    }
}
