/// <summary>
/// Fixed array of three mappers: the query-method, group-by and order-by translator singletons.
/// </summary>
internal sealed class SupportedFormats
{
    internal static readonly IRecordMapper[] SupportedTypes = new IRecordMapper[] {
        QueryMethodTranslator.Instance,
        GroupByTranslator.Instance,
        OrderByBuilder.Instance
        };
}
