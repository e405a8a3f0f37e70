/// <summary>
/// A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class SaverResources {
    
    /// <summary>
    /// Created on the first GetResourceManager call and reused after that.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Null until SetCulture is called; a null culture makes ResourceManager look strings up for
    /// the current UI culture.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            // Looks up the named resource set in this class's own assembly.
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalnoRas.Viewer.Domain.Documents.Utils.LotusNotesDocumentSaverResources", typeof(SaverResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    internal static global::System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }

    /// <summary>
    /// Changes the culture used by every later lookup through this class.
    /// </summary>
    internal static void SetCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }

    internal static string GetEmptyFolderTemplate() {
        // ResourceManager returns null when the key is missing.
        return GetResourceManager().GetString("EmptyFolderTemplate", resourceCulture);
    }

    internal static string GetStyles() {
        return GetResourceManager().GetString("Styles", resourceCulture);
    }
}
