/// <summary>
/// Empty sealed class with only a parameterless constructor and no state.
/// </summary>
internal sealed class ScratchHelper
{
    public ScratchHelper()
      : base()
    {
    }
}
