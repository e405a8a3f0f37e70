/*
 * Reads an int from the inflater and pushes back its square root truncated toward zero, e.g. 10
 * gives 3.
 */
using System;

internal sealed class SquareRootScaler : ObjectFactory
{
    public override void Apply(StreamInflater inflater)
    {
        int resultCount = inflater.ReadBufferedBits();
        inflater.PushBits((int)Math.Sqrt(resultCount));
    }
}
