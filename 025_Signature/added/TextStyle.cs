/// <summary>
/// Body format of the requests HttpApiClient sends (its Accept and ContentType).
/// </summary>
internal enum TextStyle
{
    Json,
    Xml
}
