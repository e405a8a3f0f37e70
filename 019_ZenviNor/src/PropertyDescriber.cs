/*
 * Turns a CF2 image's property section into formatted lines. Custom properties use their own name
 * and content. Standard ones look up a localized message by key and by the order's lowercased
 * language. Standard properties with no message for that language produce no line.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.CF2;

internal sealed class PropertyDescriber : TextLayoutBase
{
    public override List<string> SplitLines(CF2Image image)
    {
        List<string> lines = new List<string>();
        // The element from the base class must be a CF2OrderOutputDescribing, or this cast throws.
        CF2OrderOutputDescribing order = (CF2OrderOutputDescribing)element;

        foreach (CF2Property property in image.PropertySection.Items)
        {
            if (property is CF2PropertyCustom custom)
            {
                lines.Add(string.Format(ResourceStrings2.GetString(-923314390), custom.Name, property.Containt));
            }
            else
            {
                // Every property that is not custom is treated as standard, so any other type
                // makes this cast throw.
                CF2PropertyStandard standard = (CF2PropertyStandard)property;
                CF2StandardMessage message;
                // Both lookups must succeed: the key in StandardMessages, then the lowercased
                // language in that key's table.
                if (image.StandardMessages.ContainsKey(standard.MessageKey)
                    && image.StandardMessages[standard.MessageKey].TryGetValue(order.Language.ToLower(), out message))
                {
                    lines.Add(string.Format(ResourceStrings2.GetString(-923314390), message.Text, property.DisplayValue));
                }
            }
        }

        return lines;
    }
}
