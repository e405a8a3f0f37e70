/// <summary>
/// Looks up an EscapedTextDecoder by string key through a read-only indexer.
/// </summary>
internal interface INamedItemLookup
{
    EscapedTextDecoder this[string p0] {
        get;
    }
    
}
