using System;

internal static class ArrayStateCloner
{
    /// <summary>
    /// Creates a new object that is a copy of the specified instance.
    /// </summary>
    /// <param name="state">The instance to copy.</param>
    /// <returns>A new object that is a copy of the instance.</returns>
    public static ArrayState CloneState(ArrayState state)
    {
        ArrayState copy = new();
        copy.SetFirst(new float[state.GetFirst().Length]);
        copy.SetSecond(new float[state.GetSecond().Length]);

        Array.Copy(state.GetFirst(), copy.GetFirst(), state.GetFirst().Length);
        Array.Copy(state.GetSecond(), copy.GetSecond(), state.GetSecond().Length);

        return copy;
    }
}
