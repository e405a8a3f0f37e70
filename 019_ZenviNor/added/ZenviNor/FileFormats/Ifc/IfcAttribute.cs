namespace ZenviNor.FileFormats.Ifc
{
    using System;

    /// <summary>
    /// Marks a property that holds one attribute of an IFC entity; SelectType names the type its value takes where
    /// the property's own type does not tell it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class IfcAttribute : Attribute
    {
        public Type SelectType { get; set; }
    }
}
