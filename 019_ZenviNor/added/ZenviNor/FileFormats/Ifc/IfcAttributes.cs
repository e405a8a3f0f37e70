namespace ZenviNor.FileFormats.Ifc
{
    using System;

    /// <summary>
    /// Marks a property that holds one attribute of an IFC entity, in the order of the EXPRESS schema.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class EntityAttributeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the property that holds the collection an IFC entity belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class ContainerAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the property that holds the entity's number in the EXPRESS file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class EntityLabelAttribute : Attribute
    {
    }
}
