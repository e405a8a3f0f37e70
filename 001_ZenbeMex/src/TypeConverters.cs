/// <summary>
/// Holds fixed, ordered arrays of singleton handlers: three type resolvers, seven serialization
/// mappers and six accessors, plus two Argument2 values for object and IEnumerable. Some singletons
/// serve in all three arrays, such as DataRecordMapper.Instance and DataRowAdapter.Instance.
/// </summary>
internal static class TypeConverters
{
    private static readonly Argument2 objectArgument = new Argument2(typeof(object));
    private static readonly Argument2 enumerableArgument = new Argument2(typeof(System.Collections.IEnumerable));

    private static readonly ITypeResolver[] resolvers = new ITypeResolver[]
    {
        DataRecordMapper.Instance,
        DataRowAdapter.Instance,
        DataRowViewAccessor.Instance
    };

    private static readonly ISerializationMapper[] mappers = new ISerializationMapper[]
    {
        ObjectMapper.Instance,
        DataRecordMapper.Instance,
        EnumerableMapper.Instance,
        DataRowAdapter.Instance,
        DataViewConverter.Instance,
        DataRowViewAccessor.Instance,
        TableAdapter.Instance
    };

    private static readonly Accessor[] accessors = new Accessor[]
    {
        ArrayTypeBinder.Instance,
        DataRecordMapper.Instance,
        DataRowAdapter.Instance,
        RowEnumerableSurrogate.Instance,
        DataRowViewAccessor.Instance,
        TableAdapter.Instance
    };
}
