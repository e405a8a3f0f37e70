/// <summary>
/// Holds an 8-by-8 grid of byte values with a boolean mask of the same shape, plus a mode, a level
/// and several public flags.
/// </summary>
internal sealed class DitherState
{
    public readonly byte[,] values = new byte[8, 8];

    public readonly bool[,] mask = new bool[8, 8];

    public bool isDirty;

    public byte mode;

    public byte level;

    public bool isLocked;

    public bool isVisible;

    public bool isSelected;

    public bool isActive;

    public bool isHidden;

    public DitherState()
    {
    }
}
