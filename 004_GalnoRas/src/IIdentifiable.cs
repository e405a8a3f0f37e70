/// <summary>
/// Get/set pairs for a string id and a string key.
/// </summary>
internal interface IIdentifiable
{
    string GetId();

    void SetId(string id);

    string GetKey();

    void SetKey(string key);
}
