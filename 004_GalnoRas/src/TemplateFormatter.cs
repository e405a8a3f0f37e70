/*
 * Builds a string from a template by appending the TypeName of each plain item and replacing each
 * placeholder item with the argument at its index, using a pooled builder that Return turns into
 * the result.
 */
using System.Text;

internal static class TemplateFormatter
{
    // Replaces the placeholders of the template with the given arguments
    public static string FormatTemplate(ItemCollection template, string[] arguments)
    {
        // With no arguments, the template's own ToString result is returned and no placeholder is
        // substituted.
        if (CollectionExtensions.IsNullOrEmpty<string>(arguments))
        {
            return template.ToString();
        }

        StringBuilder builder = StringBuilderPool2.Rent();
        for (int i = 0; i < template.Count; i++)
        {
            PathItem item = template[i];
            PathSeparatorItem placeholder = item as PathSeparatorItem;
            if (placeholder == null)
            {
                builder.Append(item.TypeName());
                continue;
            }

            byte index = placeholder.GetIndex();
            // A placeholder with no matching argument keeps its TypeName: index 3 with two
            // arguments prints the placeholder itself. A null argument prints as empty.
            if (index >= arguments.Length)
            {
                // no argument for this placeholder, keep it as it is
                builder.Append(placeholder.TypeName());
            }
            else
            {
                builder.Append(arguments[index] ?? string.Empty);
            }
        }
        return StringBuilderPool2.Return(builder);
    }
}
