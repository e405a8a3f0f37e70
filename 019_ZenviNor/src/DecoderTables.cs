/// <summary>
/// Static holder for one shared read-only short array, Table00.
/// </summary>
static class DecoderTables
{
    public static readonly short[] Table00;
}
