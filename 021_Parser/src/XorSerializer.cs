using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Finds, by reflection, a single non-public struct whose constructor takes longs with default
/// values equal to GetSizes(). It passes XOR-encoded data to that struct through Equals.
/// </summary>
internal class XorSerializer<T> : Singleton<T> where T : class, new()
{
    protected object cachedInstance = null;

    /// <summary>
    /// Every constructor parameter is matched as long, one for each size value.
    /// </summary>
    private Type[] CreateParameterTypes(int count)
    {
        Type[] types = new Type[count];

        for (int i = 0; i < count; i++)
        {
            types[i] = typeof(long);
        }

        return types;
    }

    protected virtual long[] GetSizes()
    {
        return new long[] { };
    }

    protected virtual void CreateInstanceOf<T1>() where T1 : class
    {
        var nullObjectParameters = GetSizes();
        var types1 = CreateParameterTypes(nullObjectParameters.Length);
        IEnumerable<Type> types;
        // If some types in the assembly fail to load, the ones that did load are still searched.
        // Unloadable entries come back as null and are skipped below.
        try
        {
            types = GetAssemblyTypes(typeof(T1));
        }
        catch (ReflectionTypeLoadException e)
        {
            types = e.Types;
        }


        foreach (Type type in types)
        {
            if (type != null && type.IsValueType && !type.IsEnum && !type.IsPublic)
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, types1, null);
                if (ctor != null)
                {
                    ParameterInfo[] parameters = ctor.GetParameters();
                    bool found = parameters.Length == types1.Length;
                    if (found)
                    {
                        for (int i = 0; i < types1.Length; i++)
                        {
                            // Each parameter's default value must equal the size at the same
                            // position, boxed as long.
                            if (!Equals(parameters[i].RawDefaultValue, nullObjectParameters[i]))
                            {
                                found = false;
                            }
                        }
                    }

                    if (found)
                    {
                        // More than one matching type is treated as an error, so the match must be
                        // unique.
                        if (cachedInstance != null)
                        {
                            throw new System.InvalidOperationException();
                        }

                        // Array.CreateInstance gives a default-initialised boxed struct without
                        // running any constructor.
                        cachedInstance = Array.CreateInstance(type, 1).GetValue(0);
                    }
                }
            }
        }

        // Throws when nothing matched. Callers of CompareWith rely on cachedInstance being set.
        if (cachedInstance == null)
        {
            throw new System.InvalidOperationException();
        }
    }

    internal virtual void CompareWith<T1>(T1 body, bool loading, byte[] encryptingKey) where T1 : class
    {
        object[] _params = new object[] { body, loading, encryptingKey };
        // The struct's Equals override receives the body, the load flag and the key packed into
        // one array. The return value is ignored.
        cachedInstance.Equals(_params);
    }

    internal void CompareEncoded<T1>(T1 body, bool loading, string encryptingKey) where T1 : class
    {
        var key = EncodeString(encryptingKey);
        CompareWith(body, loading, key);
    }

    internal void CompareRecord<T1>(T1 body, bool loading, AppInfo encryptingKey) where T1 : class
    {
        var key = EncodeRecord(encryptingKey);
        CompareWith(body, loading, key);
    }

    internal byte[] EncodeRecord(AppInfo encryptingKey)
    {
        string tmpKey = encryptingKey.GetCopyright();
        byte[] bytes = EncodeString(tmpKey);
        return bytes;
    }
    internal virtual byte[] EncodeString(string tmp)
    {
        int keyCharNum = 75;
        byte[] bytes = XorSerializer<T>.XorBytes(keyCharNum, tmp);
        return bytes;
    }

    internal static byte[] EncodeRecordWith(int key, AppInfo info)
    {
        var xorKey = key;
        var copyright = info.GetCopyright();

        byte[] encoded = XorSerializer<T>.XorBytes(xorKey, copyright);

        return encoded;
    }

    /// <summary>
    /// Each UTF-8 byte is XORed with the key. Only the low 8 bits of the key take effect, and
    /// applying it twice restores the bytes.
    /// </summary>
    internal static byte[] XorBytes(int key, string str)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);

        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)((int)bytes[i] ^ key);
        }

        return bytes;
    }

    protected IEnumerable<Type> GetAssemblyTypes(Type type)
    {
        return type.Assembly.GetTypes();
    }
}
