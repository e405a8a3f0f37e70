/// <summary>
/// Ordered, index-accessible list of ConfigurationHolder items with no added behavior.
/// </summary>
internal sealed class RecordCollection : System.Collections.ObjectModel.Collection<ConfigurationHolder> {
    
    public RecordCollection() {
    }
}
