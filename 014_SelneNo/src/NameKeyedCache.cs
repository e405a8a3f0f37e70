/*
 * Caches CounterStyleDefinition objects by lower-cased name, loads missing ones through the
 * ResourceLoader, and gives each newly cached definition a back reference to this cache.
 */
using System;
using System.Collections.Generic;

internal sealed class NameKeyedCache : IPropertyMap
{
    private ResourceLoader loader;

    public NameKeyedCache(ResourceLoader loader)
    {
        this.loader = loader;
    }

    private Dictionary<string, CounterStyleDefinition> cache = new Dictionary<string, CounterStyleDefinition>();

    public CounterStyleDefinition this[string name]
    {
        get
        {
            // A null or empty name falls back to a fixed name from the string table.
            if (string.IsNullOrEmpty(name))
            {
                name = StringTable.GetString(1522940121);
            }

            name = name.ToLower();
            if (cache.ContainsKey(name))
            {
                return cache[name];
            }

            CounterStyleDefinition definition = loader.Load(name);
            // The loaded definition's own name may differ from the requested one. In that case an
            // existing entry under the loaded name wins, and the requested name is never stored,
            // so a later lookup by it loads again.
            if (cache.ContainsKey(definition.GetName()))
            {
                return cache[definition.GetName()];
            }

            definition.SetStyles(this);
            cache.Add(definition.GetName(), definition);
            return definition;
        }
    }
}
