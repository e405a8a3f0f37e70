/*
 * A layout entry for CadViewInfo.Layouts, holding a name, a width and a height. Equals compares
 * all three fields, GetHashCode mixes the same three, and == and != delegate to object.Equals, so
 * every form of comparison agrees and none throws on null.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public sealed class Layout : IEquatable<Layout>
    {
        private string name;
        private float width;
        private float height;

        /// <summary>
        /// Only the name is validated; the width and height may be zero, negative or NaN.
        /// </summary>
        public Layout(string name, float width, float height)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "name");
            }
            this.Name = name;
            this.Width = width;
            this.Height = height;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public float Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public float Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        public bool Equals(Layout other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The floats are compared with Equals rather than ==, so the values must match exactly
            // with no tolerance. Unlike ==, Equals treats NaN as equal to NaN, which keeps Equals
            // consistent with the hash.
            if (string.Equals(this.Name, other.Name))
            {
                if (this.Width.Equals(other.Width))
                {
                    return this.Height.Equals(other.Height);
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            Layout layout = obj as Layout;
            if (ReferenceEquals(layout, null))
            {
                return false;
            }
            return this.Equals(layout);
        }

        /// <summary>
        /// Applies the 0x18d multiply-and-XOR step twice: hash(Name) times 0x18d, XOR hash(Width),
        /// times 0x18d again, XOR hash(Height). A null name contributes 0. The multiply between
        /// steps makes the result depend on field order, so swapping width and height usually
        /// changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((object.ReferenceEquals(this.Name, null) ? 0 : this.Name.GetHashCode()) * 0x18d) ^ this.Width.GetHashCode()) * 0x18d) ^ this.Height.GetHashCode());
        }

        public static bool operator ==(Layout left, Layout right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(Layout left, Layout right)
        {
            return !object.Equals(left, right);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}x{2}px", this.Name, this.Width, this.Height);
        }
    }
}
