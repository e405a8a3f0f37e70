/*
 * Immutable value for a height that is the default, one explicit length or one of three keywords,
 * with a byte kind selecting which. GetValueText turns the kind into text, and both Serialize
 * overloads pass that text to MarkupWriter under a fixed tag name. Equality and hashing combine
 * kind and length.
 */
using System;

    internal struct HeightValue : IDescribable, ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<HeightValue>
    {
        public const string Name = "height";

        /// <summary>
        /// kind 0 is the default, 1 an explicit length, and 2 to 4 the keywords; length stays Zero
        /// for every kind except 1.
        /// </summary>
        private readonly byte kind;
        private readonly CssLength2 length;

        private HeightValue(byte kind)
        {
            this.kind = kind;
            this.length = CssLength2.Zero;
        }

        private HeightValue(CssLength2 length)
        {
            this.kind = 1;
            this.length = length;
        }

        /// <summary>
        /// The default and keyword instances use the private byte constructor, so their length is
        /// Zero.
        /// </summary>
        public static readonly HeightValue Default = new HeightValue((byte)0);
        public static readonly HeightValue Auto = new HeightValue((byte)2);
        public static readonly HeightValue MinContent = new HeightValue((byte)3);
        public static readonly HeightValue MaxContent = new HeightValue((byte)4);

        #region Interface support

        [System.Runtime.CompilerServices.SpecialName]
        public string GetCssName()
        {
            return StringTable.Lookup(678502550);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool HasContent()
        {
            return false;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ValueKind2 GetKind()
        {
            return ValueKind2.Height;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsDefault()
        {
            return kind == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsKeyword()
        {
            return kind >= 2 && kind <= 4;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool HasLength()
        {
            return kind == 1;
        }

        /// <summary>
        /// Reading the length of a default or keyword value throws InvalidOperationException rather
        /// than returning Zero.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public CssLength2 GetLength()
        {
            if (HasLength())
            {
                return length;
            }
            else
            {
                throw new InvalidOperationException(StringTable.Lookup(678578207));
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetValueText()
        {
            // Cases 2 to 4 use the same string ids that CssValueParser2 accepts as keywords.
            switch (kind)
            {
                case 0: return StringTable.Lookup(678474246);
                case 1: return length.ToString();
                case 2: return StringTable.Lookup(678468093);
                case 3: return StringTable.Lookup(678468047);
                case 4: return StringTable.Lookup(678467897);
            }

            // Reached only for a kind outside 0 to 4.
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }

        public string Serialize(LayoutState state)
        {
            return MarkupWriter.RenderTag(StringTable.Lookup(678502550), GetValueText(), state);
        }

        public void Serialize(LayoutState state, System.IO.TextWriter writer)
        {
            MarkupWriter.WriteTag(StringTable.Lookup(678502550), GetValueText(), state, writer);
        }
        #endregion

        #region IEquatable

        /// <summary>
        /// Because length is Zero for every non-length kind, two keyword values are equal exactly
        /// when their kinds match.
        /// </summary>
        public bool Equals(HeightValue other)
        {
            return kind == other.kind &&
                length == other.length;
        }

        /// <summary>
        /// Boxing routes through Equals(object), so only another HeightValue can compare equal.
        /// </summary>
        bool IEquatable<ITextNode>.Equals(ITextNode other)
        {
            return Equals((object)other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is HeightValue && Equals((HeightValue)obj);
        }

        public override int GetHashCode()
        {
            // The kind is multiplied by 397 before the XOR, so Auto contributes 2 * 397 = 794,
            // combined with the length hash.
            return kind.GetHashCode() * 397 ^ length.GetHashCode();
        }

        public static bool operator ==(HeightValue left, HeightValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(HeightValue left, HeightValue right)
        {
            return !left.Equals(right);
        }
        #endregion

        /// <summary>
        /// The only public way to build a length value; a length whose unit is 0 is refused with
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static HeightValue FromLength(CssLength2 length)
        {
            if (length.GetUnit() == 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678576342));
            }

            return new HeightValue(length);
        }
    }
