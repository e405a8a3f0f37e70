/*
 * Loads and stores float arrays as BinaryFormatter payloads in assembly manifest resources,
 * filling in the float-resource hooks of NameBuilderBase. Reading goes through a nested binder
 * that admits only Single[], while writing uses simple assembly-name matching with no binder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

internal sealed class FloatResourceStore : NameBuilderBase
{
    public FloatResourceStore(String name)
    : base(name)
    {
        apsq(StringTable2.Lookup(-2076928883));
    }

    protected override Single[] ReadFloatResource(String resourceName)
    {
        BinaryFormatter formatter =
        new BinaryFormatter
        {
            AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
            Binder = new FloatArrayBinder()
        };
        // Reading looks in the executing assembly; a missing resource raises
        // InvalidOperationException with the resource name placed between two table strings.
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
        {
            if (stream == null)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076928837) + resourceName + StringTable2.Lookup(-2076928858));
            }
            return (Single[])formatter.Deserialize(stream);
        }
    }

    protected override void WriteFloatResource(String resourceName, Single[] values)
    {
        BinaryFormatter formatter =
        new BinaryFormatter
        {
            AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
        };
        // Unlike the read path, this looks the resource up in the calling assembly.
        using (Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(resourceName))
        {
            if (stream == null)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076928837) + resourceName + StringTable2.Lookup(-2076928858));
            }
            formatter.Serialize(stream, values);
        }
    }

    private sealed class FloatArrayBinder : SerializationBinder
    {
        public override Type BindToType(String assemblyName, String typeName)
        {
            // Any type name other than the full name of Single[] raises SerializationException
            // carrying that name; the assembly name is not checked.
            if (typeName != typeof(Single[]).FullName)
            {
                throw new SerializationException(typeName);
            }
            return typeof(Single[]);
        }
    }
}
