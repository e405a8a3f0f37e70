/*
 * Provides a shared 256-byte table in which each index maps to itself, built once by the static
 * constructor. The instance GetLookupTable returns that same static array, so SetTable or any
 * write into the array affects every user.
 */
using Newtonsoft.Json;
using JsonObject = Newtonsoft.Json.JsonObjectAttribute;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using JsonConstructor = Newtonsoft.Json.JsonConstructorAttribute;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class IdentityByteTable : IBinaryProvider
{
    [JsonProperty] private static byte[] buffer;

    static IdentityByteTable()
    {
        buffer = new byte[256];

        for (int i = 0; i <= 255; i++)
        {
            GetTable()[i] = (byte) i;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetLookupTable() => GetTable();
    public static byte[] GetTable()
    {
        return buffer;
    }

    public static void SetTable(byte[] value)
    {
        buffer = value;
    }
}
