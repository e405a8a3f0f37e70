/*
 * A growable list of XMP values that also counts as one XMP value, written out as each item's
 * representation on its own line. Add(object) turns loose input into items: strings become
 * XmpText, sequences are flattened, XMP values are kept, and other objects go through ToString.
 * Only the items list is serialized to JSON.
 */
namespace SelneNo.Xmp
{
 using System;
 using System.Collections;
 using System.Collections.Generic;
 using System.Security;
 using System.Text;
 using SelneNo.Xmp.Types;
 using SelneNo.Xmp.Types.Basic;
 using Newtonsoft.Json;
 [JsonObject(MemberSerialization.OptIn)]
 public partial class XmpCollection : IList<IXmpType>, IXmpType
 {
 [JsonProperty]
 private readonly List<IXmpType> items = new List<IXmpType>();
 [JsonConstructor]
 public XmpCollection()
 {
 }
 public int Count { get { return this.items.Count; } }
 public bool IsReadOnly { get { return false; } }
 public IXmpType this[int index]
 {
 get { return this.items[index]; }
 set { this.items[index] = value; }
 }
 public void AddItem(string item)
 {
 this.Add((object)item);
 }
 public void Add(object item)
 {
 // A string must be tested before IEnumerable, because a string is itself a sequence of chars.
 var value = item as string;
 if (value != null)
 {
 this.Add(new XmpText(value));
 return;
 }
 // Nested sequences are flattened, so Add(new object[] { "a", new[] { "b" } }) adds two text
 // items, and an added XmpCollection is merged rather than nested.
 var source = item as IEnumerable;
 if (source != null)
 {
 foreach (object sourceItem in source)
 {
 this.Add(sourceItem);
 }
 return;
 }
 var token = item as IXmpType;
 if (token != null)
 {
 this.Add(token);
 return;
 }
 if (item != null)
 {
 // For example, the int 5 is stored as the text "5".
 this.Add((object)item.ToString());
 return;
 }
 // Only a null item reaches this line.
 throw new ArgumentNullException("item");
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
 // Returns the same line-per-item text as GetXmlValue.
 return this.ToString();
 }
 public string GetXmlValue()
 {
 return this.ToString();
 }
 public override string ToString()
 {
 IXmpType result = default(IXmpType);
 var builder = new StringBuilder();
 // Every item, the last included, is followed by a line break, so an empty collection yields an
 // empty string.
 foreach (IXmpType item in this)
 {
 result = item;
 builder.AppendLine(ToString(result));
 }
 return builder.ToString();
 }
 protected static string ToString(object obj)
 {
 IXmpType token = default(IXmpType);
 token = obj as IXmpType;
 // Values that are not XMP types are XML-escaped; XMP types supply their own representation.
 if (token == default(IXmpType))
 {
 return SecurityElement.Escape(obj.ToString());
 }
 return token.GetXmpRepresentation();
 }
 }
}
