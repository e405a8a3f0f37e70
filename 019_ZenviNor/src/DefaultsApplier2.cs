/// <summary>
/// Writes the default style name, then the default style flags as an integer, using zero when the
/// flags are unset.
/// </summary>
sealed class DefaultsApplier2 : LeaderEntityWriter
{
    protected override void OnWriteExtras()
    {
        WriteString(DefaultValues.DefaultStyleName);
        int? value = DefaultValues.DefaultStyleFlags;
        WriteInteger(value.GetValueOrDefault());
    }
}
