using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal sealed class Resources2
{
  private static ResourceManager resourceManager;
  private static CultureInfo resourceCulture;

  internal Resources2()
  {
  }

  internal static ResourceManager GetResourceManager()
  {
    if (Resources2.resourceManager == null)
      Resources2.resourceManager = new ResourceManager(StringTable.Lookup(678693279), typeof (Resources2).Assembly);
    return Resources2.resourceManager;
  }

  internal static CultureInfo Culture() => Resources2.resourceCulture;

  internal static void SetCulture(CultureInfo culture) => Resources2.resourceCulture = culture;

  internal static string ErrorMessage()
  {
    return Resources2.GetResourceManager().GetString(StringTable.Lookup(678703173), Resources2.resourceCulture);
  }

  internal static string WarningMessage()
  {
    return Resources2.GetResourceManager().GetString(StringTable.Lookup(678705059), Resources2.resourceCulture);
  }
}
