/// <summary>
/// Exposes PathData flags and three boolean queries: set, cleared and dirty.
/// </summary>
internal interface IFlagSet {
    PathData GetFlags();
    bool IsSet();
    bool IsCleared();
    bool IsDirty();
}
