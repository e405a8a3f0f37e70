/*
 * Holds exactly three OptionalTag values read from a sequence and writes them back as a
 * ValueCollection2 in the same order. The factories turn an object or a SourceStream into an
 * ArgumentList, and the constructor converts each element with OptionalTag.GetInstance.
 */
namespace ZenbeMex.Drawing.Formatting
{
    internal sealed class ItemTriple : NodeBase2
    {
        private readonly OptionalTag first;

        private readonly OptionalTag second;

        private readonly OptionalTag third;

        private ItemTriple(ArgumentList seq)
        {
            int count = seq.Count;
            // Any other element count throws ArgumentException carrying the count, e.g. "Bad
            // sequence size: 2".
            if (count != 3)
            {
                throw new System.ArgumentException("Bad sequence size: " + count.ToString(), StringTable2.Lookup(-2077907060));
            }
            this.first = OptionalTag.GetInstance(seq[0]);
            this.second = OptionalTag.GetInstance(seq[1]);
            this.third = OptionalTag.GetInstance(seq[2]);
        }

        /// <summary>
        /// Null gives null and an existing ItemTriple is returned as is; anything else must convert
        /// to a three-element ArgumentList.
        /// </summary>
        public static ItemTriple FromObject(object obj)
        {
            if (obj == null)
                return null;

            ItemTriple rsaPrivateKeyStructure = obj as ItemTriple;
            if (rsaPrivateKeyStructure != null)
                return rsaPrivateKeyStructure;

            return new ItemTriple(ArgumentList.GetInstance(obj));
        }

        public static ItemTriple FromAccessor(SourceStream obj, bool explicitly)
        {
            return new ItemTriple(ArgumentList.GetInstance(obj, explicitly));
        }

        /// <summary>
        /// Same as FromAccessor but built through ArgumentList.GetInstanceRaw.
        /// </summary>
        public static ItemTriple FromAccessorRaw(SourceStream obj, bool explicitly)
        {
            return new ItemTriple(ArgumentList.GetInstanceRaw(obj, explicitly));
        }

        public OptionalTag GetFirst()
        {
            return first;
        }

        public OptionalTag GetSecond()
        {
            return second;
        }

        public OptionalTag GetThird()
        {
            return third;
        }

        public override AsnObject ToAsnObject()
        {
            return new ValueCollection2(new NodeBase2[]{
				this.first, this.second, this.third
			});
        }
    }
}
