/// <summary>
/// Subtracts 2 from a size but never returns less than 2: 10 gives 8, and 3 gives 2. GetAsInt
/// passes that result to Ru.C.
/// </summary>
internal sealed class ReducedSize
{
    public ReducedSize()
    {
    }

    internal static float Get(float size)
    {
        float result = size - 2f;
        if (result < 2f)
        {
            result = 2f;
        }
        return result;
    }

    internal static int GetAsInt(float size)
    {
        return Ru.C(ReducedSize.Get(size));
    }
}
