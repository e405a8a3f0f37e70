/*
 * Serializes a KeyValueList of string pairs as a presence flag, the pair count, then each key and
 * value through the registered string serializer. Read reverses these steps and returns null when
 * the flag is false.
 */
using System.IO;

internal sealed class StringMapSerializer : IBinarySerializer
{
    public void Write(object a, BinaryWriter b)
    {
        b.Write(a != null);
        if (a == null)
            return;
        IBinarySerializer serializer = SerializerRegistry3.GetConverter(typeof(string));
        KeyValueList list = (KeyValueList) a;
        b.Write(list.GetCount());
        foreach (LabelPair pair in list)
        {
            serializer.Write(pair.GetFirst(), b);
            serializer.Write(pair.GetSecond(), b);
        }
    }

    public object Read(BinaryReader a)
    {
        if (!a.ReadBoolean())
            return null;
        IBinarySerializer serializer = SerializerRegistry3.GetConverter(typeof(string));
        KeyValueList list = new KeyValueList();
        int num = a.ReadInt32();
        // A zero or negative count produces an empty list.
        while (num-- > 0)
        {
            string key = (string) serializer.Read(a);
            string value = (string) serializer.Read(a);
            list.SetValue(key, value);
        }
        return list;
    }
}
