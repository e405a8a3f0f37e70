using System.Collections.Generic;
using ZenbeMex.Fields;

namespace ZenbeMex.Properties;

/// <summary>
/// Represents lazy collection of OOXML serializers for field parts (FieldStart to FieldEnd).
/// </summary>
internal sealed class FieldSerializerCache
{
    /// <summary>
    /// Keyed by FieldStart, so every part of one field, from its start to its end, shares a single
    /// serializer.
    /// </summary>
    private readonly Dictionary<FieldStart, global::FUk> serializers = new Dictionary<FieldStart, global::FUk>();

    /// <summary>
    /// Returns or lazily creates new render context.
    /// </summary>
    internal global::FUk GetOrCreate(FieldStart fieldStart)
    {
        // Looks up an existing entry; a missing key yields null and a new serializer is stored, so
        // later calls get the same instance.
        global::FUk serializer = global::HE.d<FieldStart, global::FUk>(this.serializers, fieldStart);
        if (serializer == null)
        {
            serializer = new global::FUk();
            this.serializers[fieldStart] = serializer;
        }
        return serializer;
    }
}
