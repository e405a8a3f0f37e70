/// <summary>
/// Holds a text with its index array; Offset starts at -1.
/// </summary>
internal sealed class LookupEntry2
{
    internal string Text;

    internal int[] Indices;

    internal int Offset;

    public LookupEntry2(string A_0, int[] A_1)
    {
        this.Text = A_0;
        this.Indices = A_1;
        this.Offset = -1;
    }
}
