using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Hides or renames properties per declaring type. Newtonsoft caches resolved contracts in each
/// resolver instance, so rules must be registered before a type is first serialized.
/// </summary>
internal sealed class PropertyIgnoreResolver : DefaultContractResolver
{
    /// <summary>
    /// Keyed by the exact declaring type, so a rule on a derived type does not reach properties
    /// declared on its base.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<Type, List<string>> ignoredProperties;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<Type, Dictionary<string, string>> renamedProperties;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyIgnoreResolver"/> class.
    /// </summary>
    public PropertyIgnoreResolver()
        : base()
    {
        this.ignoredProperties = new Dictionary<Type, List<string>>();
        this.renamedProperties = new Dictionary<Type, Dictionary<string, string>>();
    }

    /// <summary>
    /// Adds the ignored properties for a specific object type.
    /// </summary>
    /// <param name="type">The object type.</param>
    /// <param name="properties">The property names.</param>
    public void IgnoreProperties(Type type, string[] properties)
    {
        if (!this.ignoredProperties.ContainsKey(type))
        {
            this.ignoredProperties[type] = new List<string>();
        }

        // Duplicate names are appended harmlessly; a null array throws after the type entry has
        // already been created.
        foreach (string property in properties)
        {
            this.ignoredProperties[type].Add(property);
        }
    }

    /// <summary>
    /// Adds the custom property name for a specific object type.
    /// </summary>
    /// <param name="type">The object type.</param>
    /// <param name="propertyName">The property name.</param>
    /// <param name="aliasName">The property alias name.</param>
    public void RenameProperty(Type type, string propertyName, string aliasName)
    {
        if (!this.renamedProperties.ContainsKey(type))
        {
            this.renamedProperties[type] = new Dictionary<string, string>();
        }

        // A later alias for the same name replaces the earlier one.
        this.renamedProperties[type][propertyName] = aliasName;
    }

    /// <summary>
    /// Creates a <see cref="T:Newtonsoft.Json.Serialization.JsonProperty"></see> for the given <see cref="T:System.Reflection.MemberInfo"></see>.
    /// </summary>
    /// <param name="member">The member to create a <see cref="T:Newtonsoft.Json.Serialization.JsonProperty"></see> for.</param>
    /// <param name="memberSerialization">The member's parent <see cref="T:Newtonsoft.Json.MemberSerialization"></see>.</param>
    /// <returns>
    /// A created <see cref="T:Newtonsoft.Json.Serialization.JsonProperty"></see> for the given <see cref="T:System.Reflection.MemberInfo"></see>.
    /// </returns>
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        // Matching uses the name produced by the base resolver, which already reflects attributes
        // such as JsonProperty.
        JsonProperty property = base.CreateProperty(member, memberSerialization);

        // The ignore check runs before renaming, so ignore lists must use the original name, not
        // the alias.
        if (this.IsIgnored(property.DeclaringType, property.PropertyName))
        {
            // Both flags are set so the property is neither written nor read.
            property.ShouldSerialize = instance => false;
            property.Ignored = true;
        }

        string aliasName;

        if (this.TryGetAlias(property.DeclaringType, property.PropertyName, out aliasName))
        {
            property.PropertyName = aliasName;
        }

        return property;
    }

    private bool IsIgnored(Type type, string name)
    {
        bool contains = this.ignoredProperties.ContainsKey(type);

        if (contains)
        {
            contains = this.ignoredProperties[type].Contains(name);
        }

        return contains;
    }

    private bool TryGetAlias(Type type, string name, out string aliasName)
    {
        Dictionary<string, string> properties;

        if (!this.renamedProperties.TryGetValue(type, out properties)
            || !properties.TryGetValue(name, out aliasName))
        {
            // The out value must be assigned on every path; null signals that no alias exists.
            aliasName = null;

            return false;
        }

        return true;
    }
}
