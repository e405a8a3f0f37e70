/*
 * Filters nodes by property name lazily, so nodes are read and exceptions raised only while the
 * caller enumerates. A query-context node yields its child with the stored name, or all its values
 * when the name is null; missing children and non-context nodes are skipped, unless the settings
 * object is enabled, in which case a JsonException is thrown.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

internal sealed class NamedPropertySelector
    : FilterBase
{
    internal string propertyName;

    public NamedPropertySelector(string propertyName)
    {
        this.propertyName = propertyName;
    }

    public override IEnumerable<Node> SelectNamedProperties(Node root, IEnumerable<Node> current, FlagHolder2 settings)
    {
        foreach (Node item in current)
        {
            IQueryContext context = item as IQueryContext;
            if (context != null)
            {
                if (propertyName != null)
                {
                    Node value = context[propertyName];
                    // A null lookup result counts as a missing property.
                    if (value != null)
                    {
                        yield return value;
                    }
                    else if (settings != null && settings.GetEnabled())
                    {
                        throw new JsonException(StringHelper.Format(StringTable.GetString(1523568720), CultureInfo.InvariantCulture, propertyName));
                    }
                }
                else
                {
                    // A null name acts as a wildcard: every value is yielded in the context's own
                    // enumeration order.
                    foreach (KeyValuePair<string, Node> pair in context)
                    {
                        yield return pair.Value;
                    }
                }
            }
            else if (settings != null && settings.GetEnabled())
            {
                string name = propertyName;
                if (name == null)
                {
                    name = StringTable.GetString(1522930764);
                }

                throw new JsonException(StringHelper.Format(StringTable.GetString(1523568672), CultureInfo.InvariantCulture, name, item.GetType().Name));
            }
        }
    }
}
