using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class EditorStrings
{
	internal static ResourceManager GetResourceManager()
	{
		bool notCreated = EditorStrings.resourceManager == null;
		if (notCreated)
		{
			EditorStrings.resourceManager = new ResourceManager("GalnoRas.Editor.Properties.Resources", typeof(EditorStrings).Assembly);
		}
		return EditorStrings.resourceManager;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return EditorStrings.resourceCulture;
	}

	internal static void SetResourceCulture(CultureInfo culture)
	{
		EditorStrings.resourceCulture = culture;
	}

	internal static string PaginalStyles()
	{
		return EditorStrings.GetResourceManager().GetString("PaginalStyles", EditorStrings.resourceCulture);
	}

	internal static string EmailStyles()
	{
		return EditorStrings.GetResourceManager().GetString("EmailStyles", EditorStrings.resourceCulture);
	}

	private static ResourceManager resourceManager;

	private static CultureInfo resourceCulture;
}
