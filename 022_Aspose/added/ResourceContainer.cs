using System.Collections.Generic;

/// <summary>
/// The base of the objects that register their properties, each with a PropertyDescriptor.
/// </summary>
internal abstract class ResourceContainer
{
    /// <summary>
    /// The registered properties.
    /// </summary>
    protected readonly List<PropertyDescriptor> items = new List<PropertyDescriptor>();
}
