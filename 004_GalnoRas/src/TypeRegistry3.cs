/// <summary>
/// Static registry of type-handling singletons shared by all callers. Three tables list conversion
/// capabilities, type converters and dynamic invokers; several instances, such as
/// DataRecordConverter, appear in more than one table. A Type-keyed invoker cache is paired with
/// its own lock object, and TypeMapping instances for object and IEnumerable are built once, when
/// the type is initialized.
/// </summary>
internal static class TypeRegistry3 {
    private static readonly System.Collections.Generic.Dictionary<System.Type, DynamicInvokerBase> invokerCache = new System.Collections.Generic.Dictionary<System.Type, DynamicInvokerBase>();
    private static readonly object cacheLock = new object();
    private static readonly TypeMapping objectMapping = new TypeMapping(typeof(object));
    private static readonly TypeMapping enumerableMapping = new TypeMapping(typeof(System.Collections.IEnumerable));
    private static readonly IConversionCapability[] capabilities = new IConversionCapability[]{DataRecordConverter.Instance, DataRowConverter.Instance, EnumerableConverter.Instance};
    private static readonly ITypeConverter[] converters = new ITypeConverter[]{DataReaderFactory.Instance, DataRecordConverter.Instance, DataTableTypeHandler.Instance, DataRowConverter.Instance, DataViewAdapter.Instance, EnumerableConverter.Instance, DataSetTableHandler.Instance};
    private static readonly DynamicInvokerBase[] invokers = new DynamicInvokerBase[]{AnonymousTypeBinder.Instance, DataRecordConverter.Instance, DataRowConverter.Instance, DynamicObjectBinder.Instance, EnumerableConverter.Instance, DataSetTableHandler.Instance};
}
