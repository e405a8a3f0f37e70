/*
 * Customises Newtonsoft.Json serialization with per-type rules: IgnoreProperties and
 * RenameProperty record property names under a declaring type, and CreateProperty applies them as
 * each JsonProperty is built. Lookups use the property's exact DeclaringType, so a rule on a base
 * type covers properties declared there and not those declared in a derived type. Register rules
 * before the resolver first builds a contract for a type, because DefaultContractResolver caches
 * contracts.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;
using System;
using Newtonsoft.Json;

internal sealed class PropertyRuleContractResolver : DefaultContractResolver
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<Type, System.Collections.Generic.HashSet<string>> ignoredProperties;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<Type, System.Collections.Generic.Dictionary<string, string>> renamedProperties;

    internal PropertyRuleContractResolver()
    {
        ignoredProperties = new System.Collections.Generic.Dictionary<Type, System.Collections.Generic.HashSet<string>>();
        renamedProperties = new System.Collections.Generic.Dictionary<Type, System.Collections.Generic.Dictionary<string, string>>();
    }

    /// <summary>
    /// Repeated names are harmless since the set drops duplicates; names are compared with the JSON
    /// property name, which can differ from the member name.
    /// </summary>
    internal void IgnoreProperties(System.Type type, string[] attributes)
    {
        if (!ignoredProperties.ContainsKey(type))
        {
            ignoredProperties[type] = new System.Collections.Generic.HashSet<string>();
        }

        foreach (string attribute in attributes)
        {
            ignoredProperties[type].Add(attribute);
        }
    }

    internal void RenameProperty(System.Type type, string a, string b)
    {
        if (!renamedProperties.ContainsKey(type))
        {
            renamedProperties[type] = new System.Collections.Generic.Dictionary<string, string>();
        }

        // A later rename for the same type and name replaces the earlier one.
        renamedProperties[type][a] = b;
    }

    protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
    {
        JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);
        // The ignore check runs before the rename, so ignore rules must use the original property
        // name, not the renamed one.
        if (IsIgnored(jsonProperty.DeclaringType, jsonProperty.PropertyName))
        {
            // Both flags are set: Ignored drops the property from reading and writing, and a
            // ShouldSerialize that always returns false keeps it out of output as well.
            jsonProperty.ShouldSerialize = (p) => { return false; };
            jsonProperty.Ignored = true;
        }
        if (TryGetRenamed(jsonProperty.DeclaringType, jsonProperty.PropertyName, out var replacement))
        {
            jsonProperty.PropertyName = replacement;
        }
        return jsonProperty;
    }

    private bool IsIgnored(System.Type type, string attribute)
    {
        if (!ignoredProperties.ContainsKey(type))
        {
            return false;
        }
        return ignoredProperties[type].Contains(attribute);
    }

    /// <summary>
    /// Both lookups must succeed; if the first fails, the second never runs and b would be
    /// unassigned, hence the explicit null below.
    /// </summary>
    private bool TryGetRenamed(Type type, string a, out string b)
    {
        Dictionary<string, string> typeReplacements;
        if (renamedProperties.TryGetValue(type, out typeReplacements) && typeReplacements.TryGetValue(a, out b))
        {
            return true;
        }

        b = null;
        return false;
    }
}
