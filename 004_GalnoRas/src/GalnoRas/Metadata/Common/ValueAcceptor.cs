/*
 * Routes a PropertyValue to the Accept overload for its kind by indexing a static delegate table
 * with the integer value of value.Type. Subclasses implement one abstract method per kind and
 * never switch on the type themselves. The table is built once in the static constructor and its
 * order is fixed.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Metadata.Common;

[ComVisible(false)]
public abstract partial class ValueAcceptor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly AcceptorDelegate[] acceptors;

    static ValueAcceptor()
    {
        // Entry order must match the integer values of value.Type: 0 is the null case, 1 string,
        // and so on, so a Type of 5 calls AcceptInteger.
        acceptors = new AcceptorDelegate[17]
        {
            AcceptorRegistry.Instance.AcceptNullValue,
            AcceptorRegistry.Instance.AcceptString,
            AcceptorRegistry.Instance.AcceptBoolean,
            AcceptorRegistry.Instance.AcceptDateTime,
            AcceptorRegistry.Instance.AcceptTimeSpan,
            AcceptorRegistry.Instance.AcceptInteger,
            AcceptorRegistry.Instance.AcceptLong,
            AcceptorRegistry.Instance.AcceptDouble,
            AcceptorRegistry.Instance.AcceptStringArray,
            AcceptorRegistry.Instance.AcceptByteArray,
            AcceptorRegistry.Instance.AcceptDoubleArray,
            AcceptorRegistry.Instance.AcceptIntegerArray,
            AcceptorRegistry.Instance.AcceptLongArray,
            AcceptorRegistry.Instance.AcceptPackage,
            AcceptorRegistry.Instance.AcceptPackageArray,
            AcceptorRegistry.Instance.AcceptGuid,
            AcceptorRegistry.Instance.AcceptPropertyValueArray
        };
    }

    internal void AcceptValue(PropertyValue value)
    {
        // A Type outside 0 to 16 makes the array index throw IndexOutOfRangeException.
        acceptors[(int)value.Type](this, value);
    }

    protected abstract void AcceptNull();

    protected abstract void Accept(string value);

    protected abstract void Accept(bool value);

    protected abstract void Accept(DateTime value);

    protected abstract void Accept(TimeSpan value);

    protected abstract void Accept(int value);

    protected abstract void Accept(long value);

    protected abstract void Accept(double value);

    protected abstract void Accept(string[] value);

    protected abstract void Accept(byte[] value);

    protected abstract void Accept(double[] value);

    protected abstract void Accept(int[] value);

    protected abstract void Accept(long[] value);

    protected abstract void Accept(MetadataPackage value);

    protected abstract void Accept(MetadataPackage[] value);

    protected abstract void Accept(Guid value);

    protected abstract void Accept(PropertyValue[] value);

    [Serializable]
    private sealed partial class AcceptorRegistry
    {
        /// <summary>
        /// One shared instance provides the bound methods stored in the table.
        /// </summary>
        public static readonly AcceptorRegistry Instance = new AcceptorRegistry();
    }

    /// <summary>
    /// Takes the acceptor explicitly, so one static table serves every instance.
    /// </summary>
    private delegate void AcceptorDelegate(ValueAcceptor acceptor, PropertyValue value);
}
