internal sealed partial class DataRecordMapper : ForwardingWrapper2, ISerializationMapper, ITypeResolver
{
    /// <summary>
    /// Private, so Instance is the only object. The base is built from the accessor cache entry for
    /// IDataRecord.
    /// </summary>
    private DataRecordMapper() : base(AccessorCache.SwapCache(typeof(System.Data.IDataRecord)))
    {
    }

    internal static readonly DataRecordMapper Instance = new DataRecordMapper();

    /// <summary>
    /// Maps a name to a record column and passes the column's ordinal to a new MemberInvoker. Types
    /// accepted by IsPlainType are marked nullable and replaced by UnwrapNullable's result. A name
    /// with no matching column falls back to the base lookup.
    /// </summary>
    internal override MemberInvoker InvokeNamed(object obj, string bindExpression)
    {
        System.Data.IDataRecord record = (System.Data.IDataRecord)obj;
        int ordinal = FindOrdinal(record, bindExpression);
        if (ordinal == -1)
        {
            return base.InvokeNamed(obj, bindExpression);
        }

        MemberKind2 ri = MemberKind2.RecordField;
        System.Type type = record.GetFieldType(ordinal);
        if (TypeHelper2.IsPlainType(type))
        {
            ri = MemberKind2.NullableRecordField;
            type = TypeHelper2.UnwrapNullable(type);
        }
        return new MemberInvoker(this, ordinal, ri, null, type);
    }

    /// <summary>
    /// Scans the columns in order. The first column that NamesMatch accepts wins, and -1 means no
    /// match, including for a record with zero fields.
    /// </summary>
    private static int FindOrdinal(System.Data.IDataRecord rec, string name)
    {
        for (int i = 0; i < rec.FieldCount; i++)
        {
            if (StringHelper.NamesMatch(rec.GetName(i), name))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Target is unboxed as the int column ordinal and property is cast to the IDataRecord.
    /// Invokers of any other kind go to the base.
    /// </summary>
    internal override object InvokeOnTarget(MemberInvoker acess, object target, object property)
    {
        MemberKind2 t = acess.GetSite();
        if (t != MemberKind2.RecordField && t != MemberKind2.NullableRecordField)
        {
            return base.InvokeOnTarget(acess, target, property);
        }

        object obj = ((System.Data.IDataRecord)property).GetValue((int)target);
        // Only nullable-marked columns pass through NormalizeDbNull. Plain record fields return
        // GetValue's result unchanged.
        if (t == MemberKind2.NullableRecordField)
        {
            obj = TypeHelper2.NormalizeDbNull(obj);
        }

        return obj;
    }

    public override bool CanMap(System.Type type)
    {
        return typeof(System.Data.IDataRecord).IsAssignableFrom(type);
    }

    /// <summary>
    /// Records pass through unchanged in both directions.
    /// </summary>
    object ISerializationMapper.ToStorage(object obj)
    {
        return obj;
    }

    object ISerializationMapper.FromStorage(object obj)
    {
        return obj;
    }

    /// <summary>
    /// Returns true only for DataReaderEnumerator and RecordWrapper.
    /// </summary>
    bool ITypeResolver.CanCreate(System.Type t)
    {
        if (typeof(DataReaderEnumerator) == t)
        {
            return true;
        }

        if (typeof(DataRecordMapper.RecordWrapper) == t)
        {
            return true;
        }

        return false;
    }

    System.Type ITypeResolver.GetResolvedType()
    {
        return typeof(DataRecordMapper.RecordWrapper);
    }

    System.Type ITypeResolver.GetCreatedType()
    {
        return typeof(System.Data.IDataRecord);
    }
}
