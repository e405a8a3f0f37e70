/*
 * Mutable JSON array node storing child Nodes in a private list handed to ContainerItem through
 * GetItemList, so most IList members forward to inherited helpers. Arrays come from a JsonReader
 * via Load, from text via Parse, or from an object via FromObject, which rejects non-array
 * results; WriteTo emits children in list order between the writer's start and end calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed class JsonArray : ContainerItem, IList<Node>, ICollection<Node>, IEnumerable<Node>, IEnumerable
{
  #region Fields

  private readonly List<Node> values = new List<Node>();

  #endregion Fields

  #region Properties

  public override JsonTokenType Type
  {
    get { return JsonTokenType.Array; }
  }

  #endregion Properties

  #region Constructors

  public JsonArray()
  {
  }

  public JsonArray(JsonArray other)
    : base(other)
  {
  }

  /// <summary>
  /// The params array is cast to object so it reaches the single-object constructor, which hands
  /// the whole array to qoz, instead of recursing into this overload.
  /// </summary>
  public JsonArray(params object[] content)
    : this((object)content)
  {
  }

  public JsonArray(object content)
  {
    qoz(content);
  }

  protected override IList<Node> GetItemList()
  {
    return values;
  }

  #endregion Constructors

  #region Methods

  internal override bool IsEqualValue(Node node)
  {
    JsonArray other = node as JsonArray;
    return other != null && cbld(other);
  }

  internal override Node Clone()
  {
    return new JsonArray(this);
  }

  public static JsonArray Load(JsonReader reader)
  {
    return Load(reader, null);
  }

  public static JsonArray Load(JsonReader reader, DisplayOptions settings)
  {
    // A reader still at JsonToken.None gets one pml() call to reach its first token; if that fails
    // there is nothing to load.
    if (reader.ajvr() == Newtonsoft.Json.JsonToken.None && !reader.pml())
      throw Newtonsoft.Json.JsonReaderException.Create(reader, "Error reading JArray from JsonReader. Current JsonReader item is not an array: {0}");

    reader.bppe();

    // After bppe(), anything but StartArray is rejected with the current token named in the
    // message.
    if (reader.ajvr() != Newtonsoft.Json.JsonToken.StartArray)
      throw Newtonsoft.Json.JsonReaderException.Create(reader, StringHelper.Format("Error reading JArray from JsonReader. Current JsonReader item is not an array: {0}", CultureInfo.InvariantCulture, reader.ajvr()));

    var array = new JsonArray();
    // The reader arrives as IFlagSet only if it implements that interface; otherwise atjf receives
    // null.
    array.atjf(reader as IFlagSet, settings);
    array.cblv(reader, settings);
    return array;
  }

  public static JsonArray Parse(string json)
  {
    return Parse(json, null);
  }

  public static JsonArray Parse(string json, DisplayOptions settings)
  {
    using (JsonReader reader = new ObjectTextReader(new StringReader(json)))
    {
      var array = Load(reader, settings);
      // Keeps calling pml() after the array has loaded, until it returns false.
      do
      {
      } while (reader.pml());

      return array;
    }
  }

  public static JsonArray FromObject(object o)
  {
    return FromObject(o, FormatterSettingsBase.cluc());
  }

  public static JsonArray FromObject(object o, FormatterSettingsBase serializer)
  {
    var node = Node.atiz(o, serializer);
    if (node.Type != JsonTokenType.Array)
    {
      throw new ArgumentException(StringHelper.Format("Object serialized to {0}. JArray instance expected.", CultureInfo.InvariantCulture, node.Type));
    }

    return (JsonArray)node;
  }

  public override void WriteTo(JsonWriter writer, params JsonConverterBase[] converters)
  {
    writer.appm();

    for (int index = 0; index < values.Count; index++)
    {
      values[index].WriteTo(writer, converters);
    }

    writer.arpj();
  }

  #endregion Methods

  #region Indexers

  public override Node this[object key]
  {
    get
    {
      // Null keys are refused first; any non-int key, including a long or string, throws rather
      // than converting.
      ArgumentGuard.RequireNotNull(key, "o");
      if (!(key is int))
        throw new ArgumentException(StringHelper.Format("Accessed JArray values with invalid key value: {0}. Int32 array index expected.", CultureInfo.InvariantCulture, ObjectHelpers.FormatValue(key)));

      return ainh((int)key);
    }
    set
    {
      ArgumentGuard.RequireNotNull(key, "o");
      if (!(key is int))
        throw new ArgumentException(StringHelper.Format("Set JArray values with invalid key value: {0}. Int32 array index expected.", CultureInfo.InvariantCulture, ObjectHelpers.FormatValue(key)));
      aini((int)key, value);
    }
  }

  public Node get_Item(int index)
  {
    return ainh(index);
  }

  public void set_Item(int index, Node item)
  {
    aini(index, item);
  }

  #endregion Indexers

  #region Collection Members

  internal override int IndexOfValue(Node item)
  {
    // Null returns -1 without searching; other items go to IndexOfReference over the backing list.
    if (item == null) return -1;

    return ConstructorLookup.IndexOfReference(values, item);
  }

  internal override void PopulateFrom(object content, ComparisonSettings settings)
  {
    // Content is used only when cblh accepts it or it is a JsonArray; anything else leaves this
    // array unchanged.
    IEnumerable enumerable = cblh(content) || content is JsonArray
      ? (IEnumerable)content
      : null;

    if (enumerable == null)
      return;

    ContainerItem.cbnn(this, enumerable, settings);
  }

  public int IndexOf(Node item)
  {
    return IndexOfValue(item);
  }

  public void Insert(int index, Node item)
  {
    ainm(index, item, false);
  }

  public void RemoveAt(int index)
  {
    aink(index);
  }

  public IEnumerator<Node> GetEnumerator()
  {
    return atip().GetEnumerator();
  }

  public void Add(Node item)
  {
    qoz(item);
  }

  public void Clear()
  {
    ainp();
  }

  public bool Contains(Node item)
  {
    return ainn(item);
  }

  public void CopyTo(Node[] array, int arrayIndex)
  {
    cblk(array, arrayIndex);
  }

  public bool IsReadOnly
  {
    // Always writable; nothing here makes the list read-only.
    get { return false; }
  }

  public bool Remove(Node item)
  {
    return ainj(item);
  }

  internal override int GetCount()
  {
    return cbly();
  }

  #endregion Collection Members
}
