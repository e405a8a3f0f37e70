using System;

namespace ZenbeMex.XAttr
{
    /// <summary>
    /// Marks a member that links to another object of the model; it carries no data.
    /// </summary>
    internal sealed class LinkAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a member whose name is shown as given; it carries no data.
    /// </summary>
    internal sealed class DisplayNameAttribute : Attribute
    {
    }

    /// <summary>
    /// Marker attribute, optionally with a number.
    /// </summary>
    internal sealed class xziAttribute : Attribute
    {
        private readonly int value;

        public xziAttribute()
        {
        }

        public xziAttribute(int value)
        {
            this.value = value;
        }

        public int GetValue() { return value; }
    }

    /// <summary>
    /// Marker attribute; it carries no data.
    /// </summary>
    internal sealed class xyyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marker attribute; it carries no data.
    /// </summary>
    internal sealed class xxbAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a member that refers back to its owner; it carries no data.
    /// </summary>
    internal sealed class OwnerReferenceAttribute : Attribute
    {
    }
}
