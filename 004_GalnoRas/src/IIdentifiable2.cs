/// <summary>
/// FillContent with a string key, a validity flag, a count and a redeclared ToString.
/// </summary>
internal interface IIdentifiable2 : FillContent
{
    string Key();

    bool IsValid();

    string ToString();

    int Count();
}
