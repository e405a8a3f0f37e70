using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Tagging;
using System;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Represents property of metadata package (see <see cref="Metadata.MetadataPackage"/>).
    /// Consists of two main compoinents: <see cref="MetadataProperty.Name"/> and <see cref="MetadataProperty.Value"/>.
    /// </summary>
    [ComVisible(false)]
    public class MetadataProperty
    {
        /// <summary>
        /// One shared empty list per instance, so Tags never returns null even when there is no
        /// descriptor.
        /// </summary>
        private readonly IReadOnlyList<PropertyTag> emptyTags = new ReadOnlyList<PropertyTag>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataProperty"/> class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="value">Property value. It should not be <c>null</c>.</param>
        /// <param name="descriptor">Property descriptor. The value could be null in some cases. See <see cref="Descriptor"/> for details.</param>
        internal MetadataProperty(string name, PropertyValue value, PropertyDescriptor descriptor = null)
        {
            Name = name;
            Value = value;
            Descriptor = descriptor;
        }

        #region Properties

        /// <summary>
        /// Gets the property name. Exact name or name pattern that was used for obtaining this property will be assigned to this property.
        /// </summary>
        /// <value>
        /// Property name or name pattern.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public PropertyValue Value { get; private set; }

        /// <summary>
        /// Gets the interpreted property value. Returns <c>null</c> if there is no interpreter for the <see cref="Value"/> or this property was not read from the file.
        /// </summary>
        /// <value>
        /// The interpreted property value.
        /// </value>
        public PropertyValue InterpretedValue
        {
            get
            {
                // Descriptor is null for properties taken from a container rather than read from a
                // file, so those never have an interpreted value.
                if (Descriptor == null || Descriptor.Interpreter == null)
                {
                    return null;
                }

                // Recomputed on every get and not cached. The interpreter receives Value exactly
                // as stored.
                return Descriptor.Interpreter.ToInterpretedValue(Value);
            }
        }

        /// <summary>
        /// Gets the property descriptor of this property. The value may be <c>null</c> if metadata property is being obtained not from file but from a container (i.e. <see cref="MetadataPackage"/>). 
        /// </summary>
        /// <value>
        /// The property descriptor.
        /// </value>
        public PropertyDescriptor Descriptor { get; internal set; }

        /// <summary>
        /// Gets property <see cref="Tagging.PropertyTag"/>s of this property. These tags are obtained from descriptor of type <see cref="PropertyDescriptor"/>. 
        /// If descriptor is <c>null</c> then returns an empty list.
        /// </summary>
        /// <value>
        /// The property tags
        /// </value>
        public IReadOnlyList<PropertyTag> Tags
        {
            get
            {
                // Tags come from the descriptor, so two properties sharing one descriptor also
                // share one tag list.
                return Descriptor != null ? Descriptor.Tags : emptyTags;
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents <see cref="MetadataProperty"/> equality comparer.
    /// </summary>
    [ComVisible(false)]
    public class MetadataPropertyEqualityComparer : IEqualityComparer<MetadataProperty>
    {
        /// <summary>
        /// Determines whether the specified <see cref="MetadataProperty"/>s are equal.
        /// </summary>
        /// <param name="x">The first <see cref="MetadataProperty"/> to compare.</param>
        /// <param name="y">The second <see cref="MetadataProperty"/> to compare.</param>
        /// <returns><c>true</c> if the specified <see cref="MetadataProperty"/>s are equal; otherwise, <c>false</c>.</returns>
        public bool Equals(MetadataProperty x, MetadataProperty y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Subclasses of MetadataProperty never equal a base instance, even with the same name
            // and value.
            if (x.GetType() != y.GetType())
            {
                return false;
            }

            // Ordinal, case-sensitive match. Descriptor and tags are not compared, so a property
            // read from a file equals one built in a container if name and value match.
            if (x.Name != y.Name)
            {
                return false;
            }

            return new PropertyValueEqualityComparer().Equals(x.Value, y.Value);
        }

        /// <summary>
        /// Returns a hash code for this <see cref="MetadataProperty"/>.
        /// </summary>
        /// <param name="obj">The <see cref="MetadataProperty"/> to provide hash code for.</param>
        /// <returns>A hash code for this <see cref="MetadataProperty"/>, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public int GetHashCode(MetadataProperty obj)
        {
            // Throws on null, unlike Equals, which returns false for a null argument.
            Guard.ThrowIfNull(obj, "obj");

            unchecked
            {
                // The hash uses only Name and Value, like Equals, so equal properties hash alike.
                // A null Name or Value contributes 0. Overflow wraps inside unchecked.
                return ((obj.Name != null ? obj.Name.GetHashCode() : 0) * 397) ^ (obj.Value != null ? new PropertyValueEqualityComparer().GetHashCode(obj.Value) : 0);
            }
        }
    }
}
