internal sealed partial class EldeTixSource : TypedWrapper
{
    private readonly DataKind4 metadata;
    private readonly WeightedOwner payload;

    internal static EldeTixSource Create(CodedValue object2D)
    {
        return new EldeTixSource(object2D);
    }

    public bool IsEmpty()
    {
        // A null payload is what makes the source count as empty.
        return this.payload == null;
    }

    public WeightedOwner GetPayload()
    {
        return this.payload;
    }

    public DataKind4 GetMetadata()
    {
        return this.metadata;
    }
}

internal sealed class EldeTixLoader3
{
    public CodedValue Load(string path)
    {
        // Builds a chain over the text at the path: the regex parser feeds the token filter, which
        // feeds the expression parser.
        var source = new RegexParser(new TextSourceBase(path));
        var codeProcessor = new ExpressionParser(new TokenFilter(source));
        var context = codeProcessor.ParseWhereClause();
        var objectDataReader = ReadRecord(context);
        // Each short code maps to a fixed second LengthValue argument. For example, code 15 gives
        // LengthValue(real value, 3).
        switch (objectDataReader.GetShortValue())
        {
            case 23: return new LengthValue(objectDataReader.GetRealValue(), 2);
            case 15: return new LengthValue(objectDataReader.GetRealValue(), 3);
            case 16: return new LengthValue(objectDataReader.GetRealValue(), 4);
            case 17: return new LengthValue(objectDataReader.GetRealValue(), 5);
            case 19: return new LengthValue(objectDataReader.GetRealValue(), 6);
            case 20: return new LengthValue(objectDataReader.GetRealValue(), 7);
            case 18: return new LengthValue(objectDataReader.GetRealValue(), 8);
            case 21: return new LengthValue(objectDataReader.GetRealValue(), 9);
            case 22: return new LengthValue(objectDataReader.GetRealValue(), 10);
            case 14: return new LengthValue(objectDataReader.GetRealValue(), 1);
            // Code 13 is the only case that reads the integer value instead of the real value.
            case 13: return new LengthValue(objectDataReader.GetIntValue(), 1);
            // Any other code throws an error built from that code.
            default: throw CharTables.CreateShortError(objectDataReader.GetShortValue());
        }
    }

    internal IValueAccessor ReadRecord(IDataTable objectData)
    {
        IValueAccessor reader = null;
        // The depth chooses the lookup: depths 31, 79 and 87 read from the table itself, 45 looks
        // up by label through ReadByName, and 105 looks up by label through ReadByKey.
        switch (objectData.GetDepth())
        {
            case 31:
            case 79:
            case 87:
                reader = ChildCollector.ReadFromTable(null, objectData);
                break;
            case 45:
                reader = ChildCollector.ReadByName(null, objectData.GetLabel());
                break;
            case 105:
                reader = ChildCollector.ReadByKey(null, objectData.GetLabel());
                break;

            default:
                // Depth 0 raises EmptyRecordException carrying the label, and any other unlisted
                // depth raises an index error with both depth and label.
                if (objectData.GetDepth() == 0)
                {
                    throw new EmptyRecordException(objectData.GetLabel());
                }

                throw CharTables.CreateIndexError(objectData.GetDepth(), objectData.GetLabel());
        }

        // Every listed case assigns reader and every other case throws.
        return reader;
    }
}
