/*
 * Holds a CA flag and a path length limit, where -1 means no limit and the default is 1. The limit
 * is translated into a maximum path length and into whether intermediates are allowed.
 */
using System;

internal sealed class BasicConstraints : IFormatSource {
    static internal readonly BasicConstraints Default = new BasicConstraints();

    public BasicConstraints() {}

    /// <summary>
    /// The shared Default instance is returned itself rather than copied; any other instance gets a
    /// new object that carries over its values.
    /// </summary>
    internal BasicConstraints Copy() {
        if (this != Default) {
            BasicConstraints copy = new BasicConstraints();
            copy.emts(emtt());
            copy.emts(emtu());
            copy.emts(emtv());
            copy.emtt(emtx());
            copy.emts(emty());
            copy.emts(emtz());
            copy.SetPathLenConstraint(GetPathLenConstraint());
            copy.SetIsCa(GetIsCa());
            return copy;
        }
        return this;
    }

    public int GetPathLenConstraint() {
        return pathLenConstraint;
    }

    public void SetPathLenConstraint(int value) {
        // Accepts -1 or any value of 1 or more; 0 and other negative values throw
        // ArgumentOutOfRangeException.
        if (value < 1 && value != -1) {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246173800));
        }
        pathLenConstraint = value;
    }

    public bool GetIsCa() {
        return isCa;
    }

    public void SetIsCa(bool value) {
        isCa = value;
    }

    /// <summary>
    /// Maps the unlimited marker -1 to int.MaxValue and otherwise returns the limit itself, so a
    /// limit of 3 gives 3.
    /// </summary>
    internal int GetMaxPathLength() {
        if (pathLenConstraint != -1) {
            return pathLenConstraint;
        }
        return int.MaxValue;
    }

    internal bool AllowsIntermediate() {
        // True for -1 or for a limit above 1, so the default limit of 1 gives false.
        return pathLenConstraint == -1 || pathLenConstraint > 1;
    }

    private int pathLenConstraint = 1;

    private bool isCa;
}
