using System;
using System.Reflection;

/// <summary>
/// Lists manifest resource names. For this class's own assembly, a fixed set of names is appended
/// to what the manifest reports.
/// </summary>
internal static class EmbeddedResourceLister
{
    static EmbeddedResourceLister()
    {
        // Resolved once, so the comparison below is a reference check against this one assembly.
        EmbeddedResourceLister.ownAssembly = typeof(EmbeddedResourceLister).Assembly;
    }

    private static string[] ListResourceNames(Assembly assembly)
    {
        string[] names = assembly.GetManifestResourceNames();
        bool flag = assembly != EmbeddedResourceLister.ownAssembly;
        string[] result;
        if (flag)
        {
            // Other assemblies get their manifest list unchanged.
            result = names;
        }
        else
        {
            // Appended after the real names with no duplicate check, so a name present in both
            // appears twice.
            string[] extraNames = new string[]
            {
                "GalnoRas.Metadata.DocumentTypes.xml",
                "GalnoRas.Metadata.MetadataTypes.xml",
                "GalnoRas.Parser.template.dtd",
                "GalnoRas.Search.Dictionaries.Synonyms.EnglishSynonyms.txt",
                "GalnoRas.Search.Dictionaries.Homophones.AmericanEnglishHomophones.txt",
                "GalnoRas.Search.Dictionaries.KeyboardLayouts.Layouts.dat",
                "GalnoRas.Search.Dictionaries.SpellChecker.Data.HuffmanEncodedDictionary646042510-freq-8.dat",
                "GalnoRas.Viewer.Domain.Documents.Archives.ArchiveResources.resources",
                "GalnoRas.Viewer.Resources.ARIAL.TTF",
                "GalnoRas.Viewer.Resources.Roboto-Regular.ttf",
                "GalnoRas.Foundation.Internal.License.Aspose.Venture.lic.xml",
                "GalnoRas.Foundation.Internal.License.Aspose.Total.lic.xml",
                "GalnoRas.Search.GalnoRas.Parser.lic",
                "GalnoRas.Search.GalnoRas.Metadata.lic",
                "GalnoRas.Assembly.Resources.GalnoRas.BlackList.xml",
                "GalnoRas.Assembly.Resources.Cyvarex.BlackList.xml",
                "GalnoRas.Foundation.Internal.License.GalnoRas.License.BlackList.xml",
                "GalnoRas.Foundation.Internal.License.Cyvarex.License.BlackList.xml"
            };
            int oldLength = names.Length;
            int appendLength = extraNames.Length;
            // Array.Resize keeps the existing names in front. With 3 manifest names, the 18 extras
            // fill indices 3 to 20 of a 21-slot array.
            Array.Resize<string>(ref names, oldLength + appendLength);
            for (int i = 0; i != appendLength; i++)
            {
                names[oldLength + i] = extraNames[i];
            }
            result = names;
        }
        return result;
    }

    internal static string[] GetResourceNames(Assembly assembly)
    {
        return EmbeddedResourceLister.ListResourceNames(assembly);
    }

    private static readonly Assembly ownAssembly;
}
