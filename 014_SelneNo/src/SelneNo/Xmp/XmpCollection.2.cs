/*
 * Keeps an ordered list of XMP values and exposes it through IList. Add flattens its input:
 * strings become XmpText, and any enumerable is walked element by element. IXmpType items are
 * stored directly, other objects are converted through ToString, and null is rejected. Insert and
 * the indexer store items unchanged, bypassing that flattening. The text form puts each item's XMP
 * representation on its own line and serves as both the XMP and the XML value.
 */
namespace SelneNo.Xmp
{
    using System.Text;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Security;

    using SelneNo.Xmp.Types;
    using SelneNo.Xmp.Types.Basic;

    [Configuration(Owner = FormatKind.Xmp)]
    public class XmpCollection : IList<IXmpType>, IXmpType
    {
        [Serialized]
        private readonly List<IXmpType> items = new List<IXmpType>();

        [DefaultConstructor]
        public XmpCollection()
        {
        }

        public int Count => this.items.Count;

        public bool IsReadOnly => false;

        public IXmpType this[int index]
        {
            get
            {
                return this.items[index];
            }

            set
            {
                this.items[index] = value;
            }
        }

        public void AddItem(string item)
        {
            // Casting to object selects the flattening overload, so the string is stored as an
            // XmpText.
            this.Add((object)item);
        }

        public void Add(object item)
        {
            // Strings are tested before IEnumerable because string is enumerable and would
            // otherwise be split into characters.
            var str = item as string;
            if (str != null)
            {
                this.Add(new XmpText(str));
                return;
            }

            // Nested enumerables, including another XmpCollection, are flattened recursively:
            // their elements are added one by one, never the container itself.
            var col = item as IEnumerable;
            if (col != null)
            {
                foreach (var c in col)
                {
                    this.Add(c);
                }

                return;
            }

            var collItem = item as IXmpType;
            if (collItem != null)
            {
                this.Add(collItem);
                return;
            }

            // Any other non-null object, for example the int 5, is stored as the text "5".
            if (item != null)
            {
                this.Add(item.ToString());
                return;
            }

            // Reached only when item is null.
            throw new ArgumentNullException(nameof(item));
        }

        public int IndexOf(IXmpType item)
        {
            return this.items.IndexOf(item);
        }

        public void Insert(int index, IXmpType item)
        {
            this.items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public void Add(IXmpType item)
        {
            // An IXmpType that is also enumerable is routed through Add(object), so its elements
            // are flattened instead of being nested.
            if (item is IEnumerable)
            {
                this.Add((object)item);
                return;
            }

            this.items.Add(item);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public bool Contains(IXmpType item)
        {
            return this.items.Contains(item);
        }

        public void CopyTo(IXmpType[] array, int arrayIndex)
        {
            this.items.CopyTo(array, arrayIndex);
        }

        public bool Remove(IXmpType item)
        {
            return this.items.Remove(item);
        }

        public IEnumerator<IXmpType> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public string GetXmpRepresentation()
        {
            return this.ToString();
        }

        public string GetXmlValue()
        {
            return this.ToString();
        }
        
        public override string ToString()
        {
            var builder = new StringBuilder();

            foreach (var item in this)
            {
                // Every element is an IXmpType, so each line is its GetXmpRepresentation. The
                // output ends with a newline, and an empty collection gives an empty string.
                builder.AppendLine(ToString(item));
            }

            return builder.ToString();
        }

        protected static string ToString(object obj)
        {
            var xmpType = obj as IXmpType;
            // Only values that are not IXmpType get XML-escaped here, e.g. "a<b" becomes "a&lt;b";
            // IXmpType items supply their own representation.
            return xmpType == null ? SecurityElement.Escape(obj.ToString()) : xmpType.GetXmpRepresentation();
        }
    }
}
