/*
 * Holds two required elements and an optional third, and turns them into a data handle. FromObject
 * returns null for null input, the same instance when it is already an OptionalPairElement, and
 * otherwise builds one from ValueList2.GetInstance. FromSource and FromSourceLoose differ only in
 * which ValueList2 factory reads the source.
 */
namespace ZenbeMex
{
    internal sealed partial class OptionalPairElement : DocumentHandleBase
    {
        private ItemKey2 leftElement;

        private Binding rightElement;

        private Asn1Factory extraElement;

        /// <summary>
        /// Left and right must not be null and throw ArgumentNullException if they are; the extra
        /// element may be null and is then left out of the data handle.
        /// </summary>
        public OptionalPairElement(ItemKey2 leftElement, Binding rightElement, Asn1Factory extraElement)
        {
            this.leftElement = leftElement ?? throw new System.ArgumentNullException(StringTable.Get(1246000465));
            this.rightElement = rightElement ?? throw new System.ArgumentNullException(StringTable.Get(1246000462));
            this.extraElement = extraElement;
        }

        public static OptionalPairElement FromObject(object value)
        {
            if (value == null)
            {
                return null;
            }
            OptionalPairElement element = value as OptionalPairElement;
            if (element != null)
            {
                return element;
            }
            return new OptionalPairElement(ValueList2.GetInstance(value));
        }

        public static OptionalPairElement FromSource(ValueSource2 source, bool explicitTagging)
        {
            return new OptionalPairElement(ValueList2.GetInstance(source, explicitTagging));
        }

        public static OptionalPairElement FromSourceLoose(ValueSource2 source, bool explicitTagging)
        {
            return new OptionalPairElement(ValueList2.GetInstanceLoose(source, explicitTagging));
        }

        public ItemKey2 GetLeftElement()
        {
            return leftElement;
        }

        public Binding GetRightElement()
        {
            return rightElement;
        }

        public Asn1Factory GetExtraElement()
        {
            return extraElement;
        }

        /// <summary>
        /// Builds a list of left, right and, when present, the extra element wrapped in a
        /// TaggedObject built with 0, so the list holds two or three items.
        /// </summary>
        public override Asn1Object GetDataHandle()
        {
            // A capacity of 3 covers the largest case, with the extra element present.
            ItemList items = new ItemList(3);
            items.Add(leftElement, rightElement);
            if (extraElement != null)
            {
                items.Add(new TaggedObject(false, 0, extraElement));
            }
            return new FlatNodes(items);
        }
    }
}
