/// <summary>
/// Has only an empty public constructor and holds no state.
/// </summary>
internal sealed class CadNullSerializer
{
    public CadNullSerializer()
    {
    }
}
