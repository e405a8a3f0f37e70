/*
 * Reads and writes float arrays stored as BinaryFormatter data in manifest resources, with the
 * base class passing the resource name as paramsName. Reading gets the stream from the executing
 * assembly, and writing gets it from the calling assembly. In both directions a missing stream
 * raises InvalidOperationException, whose message wraps the name between two table strings.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

internal sealed class BinaryResourceStore : PrefixedNameBase
{
    public BinaryResourceStore(string fileName) : base(fileName)
    {
        this.SetLastKey(StringTable.cgza(1247131072));
    }

    protected override float[] ReadValues(string paramsName)
    {
        // The binder restricts deserialization to float[]: any other type name in the stream makes
        // BindToType throw SerializationException before an object is built.
        BinaryFormatter formatter = new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple, Binder = new FloatArrayBinder() };
        using (Stream input = Assembly.GetExecutingAssembly().GetManifestResourceStream(paramsName)) {
            if (input == null) {
                throw new InvalidOperationException(StringTable.cgza(1247131070) + paramsName + StringTable.cgza(1247131033));
            }
            return (float[])formatter.Deserialize(input);
        }
    }

    protected override void WriteValues(string paramsName, float[] parms)
    {
        BinaryFormatter formatter = new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple };
        using (Stream output = Assembly.GetCallingAssembly().GetManifestResourceStream(paramsName)) {
            if (output == null) {
                throw new InvalidOperationException(StringTable.cgza(1247131070) + paramsName + StringTable.cgza(1247131033));
            }
            formatter.Serialize(output, parms);
        }
    }

    private sealed class FloatArrayBinder : SerializationBinder
    {
        /// <summary>
        /// Matches on the full name of float[] only; assemblyName is ignored.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(float[]).FullName) {
                return typeof(float[]);
            }
            throw new SerializationException("Unexpected type in resource data.");
        }
    }
}
