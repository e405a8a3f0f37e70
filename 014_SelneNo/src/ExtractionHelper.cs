/// <summary>
/// Extracts values from state holders.
/// </summary>
internal static class ExtractionHelper
{
    /// <summary>
    /// Returns null for a null item; a non-null item that does not implement IStateHolder makes the
    /// cast throw InvalidCastException.
    /// </summary>
    public static object GetRawValue(DocumentBase item)
    {
        object value = null;
        if (item != null)
        {
            value = ((IStateHolder)item).GetState();
        }

        return value;
    }

    public static ObjectType ExtractValue(DocumentBase item)
    {
        var val = GetRawValue(item);
        return ExtractValue(val);
    }

    public static ObjectType ExtractValue(object val)
    {
        var result = default(ObjectType);
        // Accepts only a StateHolder5 whose hash code XORed with the three constants equals its
        // index field; anything else yields the default ObjectType.
        var holder = val as StateHolder5;
        if (holder != null)
        {
            int[] constants = { 75211 * 258 - 75157, 19088815 + 33379411, 135771144 / 2 };
            var hash = holder.GetHashCode() ^ constants[0] ^ constants[1] ^ constants[2];
            if (hash == holder.index)
            {
                result = (ObjectType)holder.first;
            }
        }

        return result;
    }

    public static DataBuffer ExtractByteData(object val)
    {
        DataBuffer result = null;
        var holder = val as StateHolder5;
        if (holder != null)
        {
            int[] constants = { 154634248 / 8, 607530 + 7606189 + 44254507, 10142 * 6693 + 5166 };
            var hash = holder.GetHashCode() ^ constants[0] ^ constants[1] ^ constants[2];
            if (hash == holder.index)
            {
                var values = holder.second as object[];
                var type = (ObjectType)holder.first;
                // Data is returned only when the holder passes its check, its first value casts to
                // ObjectType 1 and second is a non-empty object array that starts with a byte
                // array; otherwise the result is null.
                if (values != null && values.Length != 0 && type == (ObjectType)1 && values[0] is byte[])
                {
                    var data = (byte[])values[0];
                    result = new DataBuffer();
                    result.Data = data;
                }
            }
        }

        return result;
    }
}
