/*
 * Holds the inputs of one document assembly run: argument values and names, a value collection, a
 * data source, options, resource settings and a user object. The constructor also derives three
 * resource paths once, and the getters then return them unchanged. Each explicit resource setting
 * takes precedence over a value derived from the template path.
 */
using System.IO;
using GalnoRas.Assembly;

sealed class DocumentAssemblyContext
{
    readonly object[] values;
    readonly string[] names;
    readonly System.Collections.IEnumerable collection;
    readonly AssemblyDataSource dataSource;
    readonly DocumentAssemblyOptions options;
    readonly ResourceOptions settings;
    readonly string loadBasePath;
    readonly string saveFolderName;
    readonly string saveFolderPath;
    readonly object userData;

    internal DocumentAssemblyContext(object[] nArguments, string[] nArgumentNames, System.Collections.IEnumerable nValues, AssemblyDataSource nDataSourceAdapter, DocumentAssemblyOptions nOptions, ResourceOptions nFileInfo, string nTemplateResourceSaveFolder, string nTemplateResourceSaveSubFolder, object nTemplate)
    {
        this.values = nArguments;
        this.names = nArgumentNames;
        this.collection = nValues;
        this.dataSource = nDataSourceAdapter;
        this.options = nOptions;
        this.settings = nFileInfo;
        // Settings must already be assigned here, because all three resolvers read it; a null
        // settings object throws NullReferenceException.
        loadBasePath = ResolveLoadBasePath(nTemplateResourceSaveFolder);
        saveFolderName = ResolveSaveFolderName(nTemplateResourceSaveSubFolder);
        // Must run after saveFolderName is set, because ResolveSaveFolderPath reads that field
        // rather than its argument.
        saveFolderPath = ResolveSaveFolderPath(nTemplateResourceSaveSubFolder);
        userData = nTemplate;
    }

    private string ResolveLoadBasePath(string n)
    {
        if (!string.IsNullOrEmpty(settings.ResourceLoadBaseUri))
        {
            return settings.ResourceLoadBaseUri;
        }
        if (!string.IsNullOrEmpty(n))
        {
            return Path.GetDirectoryName(n);
        }
        return null;
    }

    private string ResolveSaveFolderName(string n)
    {
        if (!string.IsNullOrEmpty(settings.ResourceSaveFolder))
        {
            return settings.ResourceSaveFolder;
        }
        if (!string.IsNullOrEmpty(n))
        {
            // For example, "C:\docs\report.html" gives "report_files".
            return Path.GetFileNameWithoutExtension(n) + "_files";
        }
        return null;
    }

    private string ResolveSaveFolderPath(string n)
    {
        if (string.IsNullOrEmpty(saveFolderName))
        {
            return null;
        }
        // A folder that came from settings is returned as given. A derived name is placed next to
        // the template instead, for example "C:\docs\report.html" gives "C:\docs\report_files".
        if (saveFolderName == settings.ResourceSaveFolder)
        {
            return saveFolderName;
        }
        return Path.Combine(Path.GetDirectoryName(n), saveFolderName);
    }

    internal object[] GetValues()
    {
        return this.values;
    }

    internal string[] GetNames()
    {
        return this.names;
    }

    internal System.Collections.IEnumerable GetCollection()
    {
        return this.collection;
    }

    internal AssemblyDataSource GetDataSource()
    {
        return this.dataSource;
    }

    internal DocumentAssemblyOptions GetOptions()
    {
        return this.options;
    }

    internal ResourceOptions GetSettings()
    {
        return this.settings;
    }

    internal string GetLoadBasePath()
    {
        return this.loadBasePath;
    }

    internal string GetSaveFolderName()
    {
        return this.saveFolderName;
    }

    internal string GetSaveFolderPath()
    {
        return this.saveFolderPath;
    }

    internal object GetUserData()
    {
        return this.userData;
    }
}
