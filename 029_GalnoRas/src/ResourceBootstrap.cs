/*
 * Finds one non-public value type in the Archive type's assembly by a numeric signature, then
 * calls Equals on a default instance of it. The call passes an array holding the archive, an
 * optional key stream and the UTF-8 bytes of the password, and the bool result is ignored. The key
 * bytes are read from ResourceLoader once and cached in a static field shared by all callers.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Aspose.Zip;

internal sealed class ResourceBootstrap
{
    private static byte[] key = null;

    private static readonly object Lock = new object();

    public static void Initialize(object archive, bool useRsaPrivateKey, string password)
    {
        object incompatibleTypeObject = FindHiddenInstance(typeof(Archive),
            new long[] { 2522746156415688249L, 1816775215151515208L, 1194390178138567694L, 1949294049965887765L,
                         1199224809583125364L, 744267696994582605L, 1227567664727280197L, 591696920362965636L }
            );

        // A null password becomes an empty string, so the array always receives a byte array.
        byte[] encryptionKey = Encoding.UTF8.GetBytes(password ?? string.Empty);

        MemoryStream privateKey = null;
        if (useRsaPrivateKey)
        {
            // Double-checked locking: the outer check skips the lock once the key is cached, and
            // the inner check stops two threads that waited on the lock from both reading it.
            if (key == null)
            {
                lock (Lock)
                {
                    if (key == null)
                    {
                        key = ResourceLoader.ReadBinarySetting();
                    }
                }
            }
            // Each call wraps the shared key bytes in its own MemoryStream. When the key is not
            // requested, null is passed instead.
            privateKey = new MemoryStream(key);
        }
        incompatibleTypeObject.Equals(new object[] { archive, privateKey, encryptionKey });
    }

    /// <summary>
    /// Requires exactly one matching type. A match is a non-public, non-enum value type with a
    /// non-public instance constructor of four long parameters whose default values equal the four
    /// pairwise sums of the signature. No match, or more than one, throws
    /// InvalidOperationException.
    /// </summary>
    private static object FindHiddenInstance(Type anchorType, long[] signature)
    {
        Type arg0 = typeof(long);
        const BindingFlags DefaultBindings = BindingFlags.NonPublic | BindingFlags.Instance;
        // Adds consecutive pairs of the signature. unchecked lets each sum wrap instead of
        // throwing on overflow.
        long sum1 = unchecked(signature[0x00] + signature[0x01]);
        long sum2 = unchecked(signature[0x02] + signature[0x03]);
        long sum3 = unchecked(signature[0x04] + signature[0x05]);
        long sum4 = unchecked(signature[0x06] + signature[0x07]);

        Type[] searchArgs = new Type[] { arg0, arg0, arg0, arg0 };

        Type[] types;
        try
        {
            types = anchorType.Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            // When some types fail to load, the types that did load are still searched, and the
            // null entries are skipped below.
            types = exception.Types;
        }

        object result = null;

        foreach (Type type in types)
        {
            if (type == null || !type.IsValueType || type.IsEnum || type.IsPublic)
                continue;

            ConstructorInfo ctorInfo = type.GetConstructor(DefaultBindings, null, searchArgs, null);
            if (ctorInfo == null)
                continue;

            ParameterInfo[] pars = ctorInfo.GetParameters();

            if (pars.Length != searchArgs.Length || !object.Equals(pars[0x00].RawDefaultValue, sum1) ||
                                               !object.Equals(pars[0x01].RawDefaultValue, sum2) ||
                                               !object.Equals(pars[0x02].RawDefaultValue, sum3) ||
                                               !object.Equals(pars[0x03].RawDefaultValue, sum4))
            {
                continue;
            }

            if (result != null)
                throw new InvalidOperationException();

            // A one-element array of the type gives its default value, a zeroed instance, without
            // running any constructor.
            result = Array.CreateInstance(type, 1).GetValue(0);
        }

        if (result == null)
            throw new InvalidOperationException();

        return result;
    }
}
