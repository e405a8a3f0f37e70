using System;

namespace GalnoRas.Metadata.Common
{
    public abstract partial class ValueAcceptor
    {
        /// <summary>
        /// One method a value type, in the order of <see cref="MetadataPropertyType"/>: each hands the
        /// raw value, cast to its type, to the acceptor's matching Accept overload.
        /// </summary>
        private sealed partial class AcceptorRegistry
        {
            public void AcceptNullValue(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.AcceptNull();
            }

            public void AcceptString(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((string)value.RawValue);
            }

            public void AcceptBoolean(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((bool)value.RawValue);
            }

            public void AcceptDateTime(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((DateTime)value.RawValue);
            }

            public void AcceptTimeSpan(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((TimeSpan)value.RawValue);
            }

            public void AcceptInteger(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((int)value.RawValue);
            }

            public void AcceptLong(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((long)value.RawValue);
            }

            public void AcceptDouble(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((double)value.RawValue);
            }

            public void AcceptStringArray(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((string[])value.RawValue);
            }

            public void AcceptByteArray(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((byte[])value.RawValue);
            }

            public void AcceptDoubleArray(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((double[])value.RawValue);
            }

            public void AcceptIntegerArray(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((int[])value.RawValue);
            }

            public void AcceptLongArray(ValueAcceptor acceptor, PropertyValue value)
            {
                // A value made from UInt16[] is typed LongArray too; its items are widened.
                ushort[] shorts = value.RawValue as ushort[];
                acceptor.Accept(shorts != null ? Array.ConvertAll(shorts, item => (long)item) : (long[])value.RawValue);
            }

            public void AcceptPackage(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((MetadataPackage)value.RawValue);
            }

            public void AcceptPackageArray(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((MetadataPackage[])value.RawValue);
            }

            public void AcceptGuid(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((Guid)value.RawValue);
            }

            public void AcceptPropertyValueArray(ValueAcceptor acceptor, PropertyValue value)
            {
                acceptor.Accept((PropertyValue[])value.RawValue);
            }
        }
    }
}
