/// <summary>
/// Returns an object by integer index through its single GetItem method.
/// </summary>
internal interface IObjectLookup {
    object GetItem(int index);
}
