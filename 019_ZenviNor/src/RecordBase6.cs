/// <summary>
/// Exposes one FlaggedRecord through GetPage.
/// </summary>
internal interface RecordBase6
{
    FlaggedRecord GetPage();
}
