/*
 * Turns parsed query nodes into search queries by dispatching on each node's QueryType to a
 * converter held in an array indexed by the enum's numeric value. The constructor fills one slot
 * per query type. It refuses to finish if any slot is left empty or set twice. ConvertNode passes
 * the factory itself to the converter, which gives the converter access to ConvertNode and to the
 * parse helpers below.
 */
using System;
using System.Globalization;
using GalnoRas.Search.QueryParser;

internal sealed class QueryNodeConverterFactory
{
    private SearchQueryBuilderBase[] _converters;

    public QueryNodeConverterFactory()
    {
        // The array has one slot per QueryType name, and Register indexes it by numeric value. The
        // values must therefore run from 0 up to the name count minus one, or Register goes out of
        // range.
        _converters = new SearchQueryBuilderBase[Enum.GetNames(typeof(QueryType)).Length];
        Register(QueryType.Undefined, new UndefinedQueryConverter());
        Register(QueryType.Root, new SearchQueryConverter());
        Register(QueryType.And, new SearchQueryBuilder3());
        Register(QueryType.Or, new SearchQueryBuilder4());
        Register(QueryType.Not, new SearchQueryFactory2());
        Register(QueryType.Term, new SearchQueryBuilder());
        Register(QueryType.FieldName, new SearchQueryFactory());
        Register(QueryType.Phrase, new PhraseQueryConverter());
        Register(QueryType.Regex, new RegexQueryConverter());
        Register(QueryType.NumericRange, new NumericRangeQueryConverter());
        Register(QueryType.DateRange, new DateRangeQueryBuilder());
        Register(QueryType.Parentheses, new SearchQueryBuilder2());
        Register(QueryType.Wildcard, new WildcardQueryConverter());
        Register(QueryType.WordPattern, new SearchQueryParser());
        // Construction fails when any QueryType has no registered converter, so ConvertNode never
        // meets a null slot.
        for (int i = 0; i < _converters.Length; i++)
        {
            if (_converters[i] == null)
            {
                throw new InvalidOperationException("Not all query node converters are implemented.");
            }
        }
    }

    public GalnoRas.Search.SearchQuery ConvertNode(QueryNode node)
    {
        // A node whose type is not a defined enum value would index outside the array and throw
        // IndexOutOfRangeException.
        int index = (int)node.GetQueryType();
        return _converters[index].CreateQuery(this, node);
    }

    public long ParseLong(string value)
    {
        return long.Parse(value);
    }

    public byte ParseByte(string value)
    {
        return byte.Parse(value);
    }

    public DateTime ParseDate(string value)
    {
        // Accepts only the exact four-digit-year, two-digit-month, two-digit-day form, with
        // invariant culture. Any other text throws FormatException.
        return DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None);
    }

    public GalnoRas.Search.SearchQuery ThrowUnsupportedType(QueryType queryType)
    {
        throw new NotSupportedException("Query type " + queryType.ToString() + " is not supported.");
    }

    private void Register(QueryType queryType, SearchQueryBuilderBase converter)
    {
        int index = (int)queryType;
        // Registering the same type twice throws instead of replacing the earlier converter.
        if (_converters[index] != null)
        {
            throw new InvalidOperationException("Factory for query type " + queryType.ToString() + " is already set.");
        }

        _converters[index] = converter;
    }
}
