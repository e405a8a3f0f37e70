/*
 * Writes a HeaderCollection of name and value pairs in binary form: a presence flag, the pair
 * count, then each name and value through the registered string serializer. ReadObject reads the
 * same order back and rebuilds the collection.
 */
using System.IO;

internal sealed class StringMapSerializer : IBinarySerializer
{
    public void WriteObject(object a, BinaryWriter b)
    {
        // A null object writes only false, and ReadObject turns that back into null.
        b.Write(a != null);
        if (a == null)
        {
            return;
        }

        IBinarySerializer valueHandler = ConverterRegistry.Resolve(typeof(string));
        HeaderCollection d = (HeaderCollection)a;
        b.Write(d.Count());
        foreach (NameValuePair pair in d)
        {
            valueHandler.WriteObject(pair.GetName(), b);
            valueHandler.WriteObject(pair.GetValue(), b);
        }
    }

    public object ReadObject(BinaryReader a)
    {
        if (!a.ReadBoolean())
        {
            return null;
        }

        IBinarySerializer valueHandler = ConverterRegistry.Resolve(typeof(string));
        HeaderCollection result = new HeaderCollection((SceneNode)null);
        int i = a.ReadInt32();
        // A count of zero or less reads no pairs, so the result is an empty collection.
        while (i-- > 0)
        {
            string key = (string)valueHandler.ReadObject(a);
            string value = (string)valueHandler.ReadObject(a);
            result.SetValue(key, value);
        }

        return result;
    }
}
