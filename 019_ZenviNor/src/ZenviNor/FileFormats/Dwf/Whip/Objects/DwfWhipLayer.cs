using System;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Whip Layer implementation
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipLayer : DwfWhipAttribute
    {
        private DwfString _name;
        private int _number;
        private bool _visible;
        private int _incarnation;

        /// <summary>
        /// Initializes a new instance of the <see cref="DwfWhipLayer" /> class.
        /// </summary>
        public DwfWhipLayer()
        {
            this.SetName(new DwfString(string.Empty));
            this.SetVisible(true);
        }

        /// <summary>
        /// Gets the name of Layer
        /// </summary>
        /// <value>
        /// The name of Layer
        /// </value>
        public DwfString Name
        {
            get
            {
                return this._name;
            }
        }

        private void SetName(DwfString val)
        {
            this._name = val;
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public int Number
        {
            get
            {
                return this._number;
            }
        }

        private void SetNumber(int num)
        {
            this._number = num;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            get
            {
                return this._visible;
            }
        }

        private void SetVisible(bool val)
        {
            this._visible = val;
        }

        /// <summary>
        /// Gets the incarnation.
        /// </summary>
        /// <value>
        /// The incarnation.
        /// </value>
        public int Incarnation
        {
            get
            {
                return this._incarnation;
            }
        }

        private void SetIncarnation(int incar)
        {
            this._incarnation = incar;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        /// <seealso cref="System.Object.Equals(object obj)" />
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
        public override bool Equals(object obj)
        {
            DwfWhipLayer second = obj as DwfWhipLayer;

            if (second == null)
            {
                return false;
            }

            return this.Number == second.Number;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <seealso cref="Object.GetHashCode()"/>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
        public override int GetHashCode()
        {
            return this.Number;
        }

        /// <summary>
        /// Defines ReadFrom method behavior.
        /// </summary>
        /// <param name="inputPort">Reader state of the current object.</param>
        /// <param name="reader">Data reader to read the object from.</param>
        /// <seealso cref="DwfWhipObject.ReadFrom(WhipReader, IWhipDataReader)" />
        internal override void ReadFrom(WhipReader inputPort, IWhipDataReader reader)
        {
            base.ReadFrom(inputPort, reader);

            this.SetIncarnation(reader.ReadLength());

            switch (inputPort.GetTokenKind())
            {
                case ObjectKind.Ascii:
                    {
                        this.SetNumber(reader.ReadId());

                        this.Name.ReadString(reader);

                        inputPort.WriteTo(reader);
                        break;
                    }

                case ObjectKind.Binary:
                    {
                        this.SetNumber(reader.ReadFlags());
                        break;
                    }

                default:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
            }

            this.IsMaterialized = true;
        }
    }
}
