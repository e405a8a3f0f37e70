/// <summary>
/// Gives a target object and creates a Transport.
/// </summary>
internal interface FormatterStep
{
    object Target();
    Transport CreateStream();
}
