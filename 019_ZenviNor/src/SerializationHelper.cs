/*
 * Serializes a value to a writable stream through BinarySerializer2. The constructor stores
 * settings built from the default options wrapped with a true flag. WriteValue builds an
 * equivalent chain on each call, adds Exclude<T>, and writes the resulting bytes in a single
 * Write. The surrogate selector is only stored and returned.
 */
using System.IO;
using System;
using System.Runtime.Serialization;

internal sealed class SerializationHelper : ISerializationHelper
{
    private System.Runtime.Serialization.ISurrogateSelector surrogateSelector;

    private ContainerBuilder settings;

    [System.Runtime.CompilerServices.SpecialName]
    public System.Runtime.Serialization.ISurrogateSelector GetSurrogateSelector()
    {
        return surrogateSelector;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSurrogateSelector(System.Runtime.Serialization.ISurrogateSelector a)
    {
        surrogateSelector = a;
    }

    internal SerializationHelper()
    {
        SetSettings(WljExtensions.WrapWithFlag(BinarySerializer2.GetDefaultOptions(), true));
    }

    internal ContainerBuilder GetSettings()
    {
        return settings;
    }

    internal void SetSettings(ContainerBuilder a)
    {
        settings = a;
    }

    public void WriteValue<T>(System.IO.Stream a, T b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689162));
        }
        // For a non-nullable value type T this comparison is always false. Only reference and
        // nullable values can be rejected here.
        if (b == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689157));
        }
        if (!a.CanWrite)
        {
            throw new Exception(ResourceStrings2.GetString(-923561628));
        }
        try
        {
            // The whole value is serialized into memory before anything is written, so a
            // serialization failure leaves the stream untouched.
            byte[] array = BinarySerializer2.SerializeToBytes(b, WljExtensions.WrapWithFlag(BinarySerializer2.GetDefaultOptions(), true).Exclude<T>().Build());
            a.Write(array, 0, array.Length);
        }
        catch (Exception inner)
        {
            // Serialization and write failures both surface as an Exception with the same message
            // as the not-writable case. The original error is kept as the inner exception.
            throw new Exception(ResourceStrings2.GetString(-923561628), inner);
        }
    }
}
