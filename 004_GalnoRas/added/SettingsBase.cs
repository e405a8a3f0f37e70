/// <summary>
/// Marks a setting that a settings collection holds and hands out by its type.
/// </summary>
internal interface SettingsBase
{
}
