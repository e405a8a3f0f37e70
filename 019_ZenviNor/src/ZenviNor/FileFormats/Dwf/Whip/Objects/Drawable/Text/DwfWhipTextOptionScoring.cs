using System;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Class representing DwfWhipTextOptionScoring object defined in WHIP specification
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
    [ComVisible(false)]
    public class DwfWhipTextOptionScoring : DwfWhipObject
    {
        private int[] _positions;

        /// <summary>
        /// Gets the 0-based positions of options to be scored using this object.
        /// </summary>
        /// <value>
        /// 0-based positions of options to be scored using this object.
        /// </value>
        public int[] Positions
        {
            get
            {
                return this._positions;
            }
        }

        internal void SetPositions(int[] val)
        {
            this._positions = val;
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
            if (inputPort.GetTokenKind() != ObjectKind.Ascii)
            {
                int length = reader.ReadFlags();
                if (length - 1 > ushort.MaxValue)
                {
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }

                ushort positionNum = (ushort)(length - 1);
                this.SetPositions(new int[positionNum]);
                for (int j = 0; j < positionNum; j++)
                {
                    length = reader.ReadFlags();
                    this.Positions[j] = (ushort)length - 1;
                }
            }
            else
            {
                reader.SkipWhitespace();
                if (Convert.ToChar(reader.ReadBytes(1)[0]) != '(')
                {
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }

                reader.ReadSize();

                int count = reader.ReadId();
                if (count < 0 || count > ushort.MaxValue)
                {
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }

                this.SetPositions(new int[count]);
                for (int j = 0; j < count; ++j)
                {
                    this.Positions[j] = reader.ReadId();
                    if (j + 1 < count)
                    {
                        if (Convert.ToChar(reader.ReadBytes(1)[0]) != ',')
                        {
                            throw new Exception(ResourceStrings2.GetString(-923366145));
                        }
                    }
                }

                inputPort.WriteTo(reader);
            }

            this.IsMaterialized = true;
        }
    }
}
