/*
 * Turns path templates that use {0} and {1} into named placeholders, then fills those placeholders
 * to build output file paths.
 */
using System.IO;

internal sealed class FileNameTemplates
{
    public static string BuildFilePath(string directory, string template, int index, string extension)
    {
        string directory2 = directory;
        string template2 = template;
        int index2 = index;
        return ApplyNameTemplate(directory2, template2, index2, string.Empty, extension);
    }

    /// <summary>
    /// {Index} and {PageNumber} both receive the same index, and the result is joined to directory
    /// with Path.Combine.
    /// </summary>
    public static string ApplyNameTemplate(string directory, string template, int index, string prefix, string extension)
    {
        string path = template.Replace("{FileNamePrefix}", prefix).Replace("{Index}", index.ToString())
            .Replace("{PageNumber}", index.ToString()).Replace("{Extension}", extension);
        return Path.Combine(directory, path);
    }

    /// <summary>
    /// Only the file name is kept, and the dot before {1} is consumed: out/page-{0}.{1} becomes
    /// page-{Index}{Extension}. The extension passed later must therefore carry its own dot.
    /// </summary>
    public static string GetIndexTemplate(string pathTemplate)
    {
        string text = pathTemplate;
        return Path.GetFileName(text).Replace("{0}", "{Index}").Replace(".{1}", "{Extension}")
            .Replace("{1}", "{Extension}");
    }

    public static string GetPageTemplate(string pathTemplate)
    {
        string text = pathTemplate;
        return Path.GetFileName(text).Replace("{0}", "{PageNumber}").Replace(".{1}", "{Extension}")
            .Replace("{1}", "{Extension}");
    }
}
