/// <summary>
/// Get and set pairs for id, version, revision, flags and index as ints, plus a string name.
/// </summary>
internal interface IIdentityProperties
{
    int GetId();
    void SetId(int id);
    int GetVersion();
    void SetVersion(int version);
    int GetRevision();
    void SetRevision(int revision);
    int GetFlags();
    void SetFlags(int flags);
    int GetIndex();
    void SetIndex(int index);
    string GetName();
    void SetName(string name);
}
