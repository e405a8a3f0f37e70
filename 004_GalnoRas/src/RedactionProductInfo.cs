/// <summary>
/// Reports fixed product identification strings: short and display version texts, platform and
/// product name. GetInstance2 returns one shared instance, held in a nested class whose static
/// constructor creates it on the first access to that class.
/// </summary>
internal sealed class RedactionProductInfo : ProductDescriptor {
    public static RedactionProductInfo GetInstance2() {
        return RedactionProductInfo.InstanceHolder.Instance;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetShortName() {
        return "24.10";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName() {
        return "2024.10.30";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPlatformName() {
        return ".NET";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetProductName() {
        return "GalnoRas.Redaction";
    }
    private static class InstanceHolder {
        internal static readonly RedactionProductInfo Instance;
        static InstanceHolder() {
            Instance = new RedactionProductInfo();
        }
    }
}
