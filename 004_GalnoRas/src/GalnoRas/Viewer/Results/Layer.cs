/*
 * A layer entry for CadViewInfo.Layers, holding a name and a visibility flag. Equality covers both
 * fields and the hash code mixes the same fields, so equal layers hash alike and behave as set
 * members or dictionary keys. The == and != operators go through the same Equals.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public sealed class Layer : IEquatable<Layer>
    {
        private string name;
        private bool visible;

        public Layer(string name, bool visible)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "name");
            }
            this.Name = name;
            this.Visible = visible;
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

        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }

        /// <summary>
        /// The name comparison is ordinal and case-sensitive, and visibility must match too, so
        /// "Walls" visible and "Walls" hidden are different layers.
        /// </summary>
        public bool Equals(Layer other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return (string.Equals(this.Name, other.Name) && (this.Visible == other.Visible));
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
            Layer layer = obj as Layer;
            if (ReferenceEquals(layer, null))
            {
                return false;
            }
            return this.Equals(layer);
        }

        /// <summary>
        /// Multiplies the name's hash by 0x18d and XORs in the flag's hash, which is 1 for true and
        /// 0 for false. Example: a name hash of 10 with Visible true gives 3970 ^ 1 = 3971.
        /// Overflow wraps under default unchecked arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            return (((this.Name != null ? this.Name.GetHashCode() : 0) * 0x18d) ^ this.Visible.GetHashCode());
        }

        /// <summary>
        /// object.Equals returns true for two nulls and false for one null before it calls the
        /// overridden Equals, so these operators never throw on null operands.
        /// </summary>
        public static bool operator ==(Layer left, Layer right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(Layer left, Layer right)
        {
            return !object.Equals(left, right);
        }

        public override string ToString()
        {
            if (!this.Visible)
            {
                return this.Name + " (hidden)";
            }
            return this.Name + " (visible)";
        }
    }
}
