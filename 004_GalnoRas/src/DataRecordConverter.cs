/*
 * Binds member names to the fields of an IDataRecord. Invoke6 looks up a name case-insensitively
 * and records the field index, and whether the field type is a supported value type. InvokeMember
 * later reads the value at that index and turns database nulls into null only for those supported
 * fields. The ITypeConverter side passes objects through unchanged.
 */
using System;
using System.Data;

internal sealed partial class DataRecordConverter : DynamicInvokerBase, ITypeConverter, IConversionCapability
{
    internal static readonly DataRecordConverter Instance = new DataRecordConverter();

    internal override InvocationBase Invoke6(object obj, string name)
    {
        IDataRecord record = (IDataRecord)obj;
        int i = FindField(record, name);
        // An unknown name gives null rather than an exception.
        if (i == -1)
        {
            return null;
        }
        // Fields of unsupported types stay bound as plain objects, so InvokeMember returns their
        // DBNull values as they are.
        BindingKind type = BindingKind.Object;
        Type fieldType = record.GetFieldType(i);
        if (TypeSupport.IsSupportedType(fieldType))
        {
            type = BindingKind.NullableValueType;
            fieldType = TypeSupport.NormalizeType(fieldType);
        }

        return new InvocationBase(this, i, type, null, fieldType);
    }

    private static int FindField(IDataRecord record, string name)
    {
        // A linear scan returns the first case-insensitive match, so with duplicate names the
        // lowest index wins.
        for (int i = 0; i < record.FieldCount; ++i)
        {
            if (TextUtilities.EqualsIgnoreCase(record.GetName(i), name))
            {
                return i;
            }
        }
        return -1;
    }

    internal override object InvokeMember(InvocationBase md, object indexOrName, object obj)
    {
        object val = ((IDataRecord)obj).GetValue((int)indexOrName);
        if (md.GetContext() == BindingKind.NullableValueType)
        {
            val = TypeSupport.NullIfDbNull(val);
        }
        return val;
    }

    public override bool __n712786caee8c7f2fa8c7c5fe(Type type) => typeof(IDataRecord).IsAssignableFrom(type);

    object ITypeConverter.Convert(object obj) => obj;

    object ITypeConverter.ConvertBack(object obj) => obj;

    bool IConversionCapability.CanConvertTo(Type type) => typeof(DataReaderEnumerator) == type || typeof(ctb) == type;

    Type IConversionCapability.__n712786caee8c7f2fa8c7c5fe() => typeof(ctb);

    Type IConversionCapability.TargetType() => typeof(IDataRecord);
}
