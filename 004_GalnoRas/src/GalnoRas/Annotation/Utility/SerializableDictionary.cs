/*
 * Gives a Dictionary two serialization routes. For XML, WriteXml writes one item element per
 * entry, each holding a key element and a value element serialized by XmlSerializer for TKey and
 * TValue, and ReadXml reads that same shape back from inside the enclosing element. For runtime
 * serialization, GetObjectData stores the entries as a list under "Items", and the private
 * constructors re-add them.
 */
namespace GalnoRas.Annotation.Utility
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;

  [Serializable]
  [XmlRoot("dictionary")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class SerializableDictionary<TKey, TValue> :
  Dictionary<TKey, TValue>, IXmlSerializable, ISerializable
  {
    #region Constructor
    public SerializableDictionary()
    {
    }

    private SerializableDictionary(SerializationInfo info, StreamingContext context)
      : this(info, context, true)
    {
    }

    private SerializableDictionary(SerializationInfo info, StreamingContext context, bool exists)
    {
      // Reads the list that GetObjectData stored under the same "Items" name, so the two names
      // must stay in step.
      List<KeyValuePair<TKey, TValue>> items = (List<KeyValuePair<TKey, TValue>>)info.GetValue("Items", typeof(List<KeyValuePair<TKey, TValue>>));
      foreach (KeyValuePair<TKey, TValue> pair in items)
        Add(pair.Key, pair.Value);
    }
    #endregion

    #region IXmlSerializable Members

    // We should return null, see http://msdn.microsoft.com/en-us/library/system.xml.serialization.ixmlserializable.getschema.aspx
    public XmlSchema GetSchema()
    {
      return (null);
    }

    public void ReadXml(XmlReader reader)
    {
      XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
      XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

      // A self-closing wrapper element has no end tag, so once Read consumes it nothing remains,
      // and the loop and the final ReadEndElement must be skipped.
      bool wasEmpty = reader.IsEmptyElement;
      reader.Read();

      if (wasEmpty) return;

      while (reader.NodeType != XmlNodeType.EndElement)
      {
        reader.ReadStartElement("item");

        reader.ReadStartElement("key");
        TKey key = (TKey)keySerializer.Deserialize(reader);
        reader.ReadEndElement();

        reader.ReadStartElement("value");
        TValue value = (TValue)valueSerializer.Deserialize(reader);
        reader.ReadEndElement();

        // Add throws on a key already read, so duplicate keys in the XML make the load fail.
        this.Add(key, value);

        reader.ReadEndElement();
        // Skips whitespace so the loop test sees either the next item or the wrapper's end
        // element.
        reader.MoveToContent();
      }
      reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
      XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
      XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

      foreach (TKey key in this.Keys)
      {
        writer.WriteStartElement("item");

        writer.WriteStartElement("key");
        keySerializer.Serialize(writer, key);
        writer.WriteEndElement();

        writer.WriteStartElement("value");
        TValue value = this[key];
        valueSerializer.Serialize(writer, value);
        writer.WriteEndElement();

        writer.WriteEndElement();
      }
    }

    #endregion

    #region ISerializable Members

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      List<KeyValuePair<TKey, TValue>> items = new List<KeyValuePair<TKey, TValue>>(this);
      info.AddValue("Items", items);
    }

    #endregion
  }
}
