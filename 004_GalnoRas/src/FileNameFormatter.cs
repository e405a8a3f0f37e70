/*
 * Joins a path template with a file name. A blank template yields the file name alone, and a blank
 * file name throws. The template is parsed and resolved into items. When these hold exactly one
 * distinct key, each separator item is replaced by the file name and every other item by its
 * TypeName(); otherwise the resolved items' text is simply put in front of the file name.
 */
using System;
using System.Text;

internal static class FileNameFormatter
{
    internal static string FormatFileName(string pathTemplate, string filename)
    {
        if (string.IsNullOrWhiteSpace(filename))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Specified filename (argument) "), "filename");
        }
        if (string.IsNullOrWhiteSpace(pathTemplate))
        {
            return filename;
        }
        ItemCollection items = PlaceholderScanner.ResolvePathSegments(PathParser.ParsePath(pathTemplate));
        if (items.CountDistinctKeys() != 1)
        {
            return items.ToString() + filename;
        }
        StringBuilder builder = StringBuilderPool2.Rent();
        for (int i = 0; i < items.Count; i++)
        {
            PathItem item = items[i];
            if (item is PathSeparatorItem)
            {
                builder.Append(filename);
            }
            else
            {
                builder.Append(item.TypeName());
            }
        }
        return StringBuilderPool2.Return(builder);
    }
}
