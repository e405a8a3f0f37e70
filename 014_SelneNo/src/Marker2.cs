/*
 * Empty sealed class with only a public parameterless constructor and no state.
 */
using System.Runtime.CompilerServices;

internal sealed class Marker2
{
    public Marker2()
    {
    }
}
