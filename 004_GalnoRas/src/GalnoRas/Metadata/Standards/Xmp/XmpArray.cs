namespace GalnoRas.Metadata.Standards.Xmp
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Describes an array property value.
    /// </summary>
    [ComVisible(false)]
    public class XmpArray : XmpValueBase
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="XmpArray"/> class with the specified type of the array and its items.
        /// </summary>
        /// <param name="arrayType">The array structure type.</param>
        /// <param name="items">The array items.</param>
        /// <exception cref="ArgumentNullException"><c>items</c> is null.</exception>
        public XmpArray(XmpArrayType arrayType, XmpValueBase[] items)
            : base(items)
        {
            this.ArrayType = arrayType;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="XmpArray"/> class with the specified type of the array and its items.
        /// </summary>
        /// <param name="arrayType">The array structure type.</param>
        /// <param name="items">The array items.</param>
        /// <exception cref="ArgumentNullException"><c>items</c> is null.</exception>
        public XmpArray(XmpArrayType arrayType, XmpComplexType[] items)
            : base(items)
        {
            this.ArrayType = arrayType;
        }

        private delegate XmpValueBase ItemConverter<in T>(T value);

        /// <summary>
        /// Gets the array structure type.
        /// </summary>
        public XmpArrayType ArrayType { get; private set; }

        internal Type GetItemType()
        {
            var values = (IXmpType[])this.RawValue;
            // Returns the shared runtime type only when every item is non-null and of exactly the
            // same class; a subclass counts as different. An empty array or a null first item
            // gives null.
            if (values.Length != 0 && values[0] != null)
            {
                var firstType = values[0].GetType();
                for (var i = 1; i < values.Length; i++)
                {
                    if (values[i] == null || values[i].GetType() != firstType)
                    {
                        return null;
                    }
                }

                return firstType;
            }

            return null;
        }

        /// <summary>
        /// Create new instance of the <see cref="XmpArray"/> class.
        /// </summary>
        /// <typeparam name="T">XMP complex type.</typeparam>
        /// <param name="array">The array of items.</param>
        /// <param name="type">The array structure type.</param>
        /// <returns>Returns new instance of the <see cref="XmpArray"/> class.</returns>
        public static XmpArray From<T>(T[] array, XmpArrayType type) where T : XmpComplexType
        {
            // This is an array covariance conversion. The cast does not copy the caller's array,
            // and storing a different XmpComplexType subtype into that array later throws
            // ArrayTypeMismatchException.
            return new XmpArray(type, (XmpComplexType[])array);
        }

        /// <summary>
        /// Create new instance of the <see cref="XmpArray"/> class.
        /// </summary>
        /// <param name="array">The array of items.</param>
        /// <param name="type">The array structure type.</param>
        /// <returns>Returns new instance of the <see cref="XmpArray"/> class.</returns>
        public static XmpArray From(string[] array, XmpArrayType type)
        {
            return From(array, type, v => new XmpText(v));
        }

        /// <summary>
        /// Create new instance of the <see cref="XmpArray"/> class.
        /// </summary>
        /// <param name="array">The array of items.</param>
        /// <param name="type">The array structure type.</param>
        /// <returns>Returns new instance of the <see cref="XmpArray"/> class.</returns>
        public static XmpArray From(int[] array, XmpArrayType type)
        {
            return From(array, type, v => new XmpInteger(v));
        }

        /// <summary>
        /// Create new instance of the <see cref="XmpArray"/> class.
        /// </summary>
        /// <param name="array">The array of items.</param>
        /// <param name="type">The array structure type.</param>
        /// <returns>Returns new instance of the <see cref="XmpArray"/> class.</returns>
        public static XmpArray From(DateTime[] array, XmpArrayType type)
        {
            return From(array, type, v => new XmpDate(v));
        }

        /// <summary>
        /// Create new instance of the <see cref="XmpArray"/> class.
        /// </summary>
        /// <param name="array">The array of items.</param>
        /// <param name="type">The array structure type.</param>
        /// <returns>Returns new instance of the <see cref="XmpArray"/> class.</returns>
        public static XmpArray From(double[] array, XmpArrayType type)
        {
            return From(array, type, v => new XmpReal(v));
        }

        /// <summary>
        /// Gets the value representation for the XMP document.
        /// </summary>
        /// <returns>Returns the value representation for the XMP document.</returns>
        public override string GetXmpRepresentation()
        {
            var arrayTag = XmpArrayTypeFormatter.GetArrayTypeName(this.ArrayType);

            // Output shape for items X and null: <tag><rdf:li>X</rdf:li><rdf:li></rdf:li></tag>.
            // The tag comes from the array type, and X is the item's own representation, appended
            // without further escaping.
            var result = new StringBuilder("<");
            result.Append(arrayTag);
            result.Append('>');

            var items = (IXmpType[])this.RawValue;
            // A null RawValue yields just the opening and closing array tags.
            if (items != null)
            {
                for (var i = 0; i < items.Length; i++)
                {
                    var item = items[i];
                    // A null item still writes an empty rdf:li so the remaining items keep their
                    // positions.
                    if (item == null)
                    {
                        result.AppendFormat("<{0}>", "rdf:li");
                    }
                    else
                    {
                        result.AppendFormat("<{0}", "rdf:li");
                        // Complex items get rdf:parseType="Resource" so RDF reads their nested
                        // fields as properties of one resource node without an explicit
                        // rdf:Description.
                        if (item is XmpComplexType)
                        {
                            result.AppendFormat(" {0}=\"{1}\"", "rdf:parseType", "Resource");
                        }

                        result.Append('>');
                        result.Append(item.GetXmpRepresentation());
                    }

                    result.AppendFormat("</{0}>", "rdf:li");
                }
            }

            result.Append("</");
            result.Append(arrayTag);
            result.Append('>');

            return result.ToString();
        }

        /// <summary>
        /// Each long becomes an XmpInteger through the generic helper, the same path as the int
        /// overload.
        /// </summary>
        internal static XmpArray FromLongs(long[] array, XmpArrayType type)
        {
            return From(array, type, v => new XmpInteger(v));
        }

        private T[] TryGetItems<T>(object[] items)
        {
            var valueArray = new T[items.Length];
            for (var i = 0; i < items.Length; i++)
            {
                var item = items[i];
                // A null item fails the type test too, so any null makes the method return null.
                // An empty input returns an empty array.
                if (!(item is T result))
                {
                    return null;
                }

                valueArray[i] = result;
            }

            return valueArray;
        }

        private static XmpArray From<T>(T[] array, XmpArrayType type, ItemConverter<T> itemQuavalior)
        {
            XmpValueBase[] items = null;
            // A null array is passed on as null items rather than as an empty array. Otherwise
            // each element is converted once, in order.
            if (array != null)
            {
                items = new XmpValueBase[array.Length];
                for (var i = 0; i < array.Length; i++)
                {
                    items[i] = itemQuavalior(array[i]);
                }
            }

            return new XmpArray(type, items);
        }
    }
}
