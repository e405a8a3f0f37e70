/// <summary>
/// Static class nesting a private three-value enum of number positions.
/// </summary>
internal static class NumberFormatHelpers
{
    private enum NumberPosition
    {
        Beginning,

        AfterN,

        AfterSign
    }
}
