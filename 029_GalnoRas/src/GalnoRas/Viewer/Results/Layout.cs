using System;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Drawing layout.
    /// </summary>
    [Serializable]
    public sealed class Layout : IEquatable<Layout>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Layout"/> class.
        /// </summary>
        public Layout()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Layout"/> class.
        /// </summary>
        /// <param name="name">Layout name.</param>
        /// <param name="width">Layout width.</param>
        /// <param name="height">Layout height.</param>
        public Layout(string name, float width, float height)
        {
            // Only the name is validated. Width and height are stored as given, including zero or
            // negative.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), "name");
            }

            // Name, Width and Height all take part in equality and hashing below.
            Name = name;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets or sets the name of the layout.
        /// </summary>
        /// <value>The name of the layout.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the width of the page.
        /// </summary>
        /// <value>The width of the page.</value>
        public float Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the page.
        /// </summary>
        /// <value>The height of the page.</value>
        public float Height { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Layout other)
        {
            // Null is checked first, so the reference check and field reads below always have an
            // instance.
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Names compare ordinally. float.Equals compares exactly and treats NaN as equal to
            // NaN, so two layouts with NaN width are equal, unlike with ==.
            return string.Equals(Name, other.Name) && Width.Equals(other.Width) && Height.Equals(other.Height);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Layout is sealed, so the pattern only matches exact Layout instances.
            return obj is Layout layout && Equals(layout);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so this is ((name * 397) ^ width) * 397 ^
            // height. Products can pass the int range; in an unchecked context they wrap. Settable
            // properties mean changing them after hashing changes the hash.
            return (((Name != null ? Name.GetHashCode() : 0) * 397) ^ Width.GetHashCode()) * 397 ^ Height.GetHashCode();
        }

        /// <summary> Tests whether the supplied <see cref="Layout"/> instances are equal. </summary>
        /// <param name="left"> Left operand. </param>
        /// <param name="right"> Right operand. </param>
        /// <returns> Returns <c> true </c> if the instances have the same value, otherwise <c> false </c> . </returns>
        public static bool operator ==(Layout left, Layout right) => Equals(left, right);

        /// <summary> Tests whether the supplied <see cref="Layout"/> instances are not equal. </summary>
        /// <param name="left"> Left operand. </param>
        /// <param name="right"> Right operand. </param>
        /// <returns> Returns <c> true </c> if the instances have different values, otherwise <c> false </c> . </returns>
        public static bool operator !=(Layout left, Layout right) => !Equals(left, right);

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Gives, e.g., "Name: 'Model', Width: 297, Height: 210".
            return $"Name: '{Name}', Width: {Width}, Height: {Height}";
        }
    }
}
