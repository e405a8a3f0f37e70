using System;

namespace GalnoRas.Comparison.Result
{
    /// <summary>
    /// The data structure representing style change: old/new values
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class StyleChangeInfo : IEquatable<StyleChangeInfo>
    {
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName { get; set; }
        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>
        /// The new value.
        /// </value>
        public Object NewValue { get; set; }
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>
        /// The old value.
        /// </value>
        public Object OldValue { get; set; }
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            if (obj is StyleChangeInfo && obj != null)
                return Equals(obj as StyleChangeInfo);
            return false;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public bool Equals(StyleChangeInfo other)
        {
            // A null argument gives false before any field is read.
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three fields must match. Each value uses its own Equals, so boxed numbers and
            // colors compare by value. A null field is equal only to a null field on the other
            // side.
            return object.Equals(PropertyName, other.PropertyName) && object.Equals(NewValue, other.NewValue) && object.Equals(OldValue, other.OldValue);
        }
    }
}
