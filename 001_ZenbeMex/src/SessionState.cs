/// <summary>
/// Keeps a FormulaExpression built from a string plus an optional CoordinatePair snapshot, both
/// replaceable through setters.
/// </summary>
internal sealed class SessionState
{
    private FormulaExpression document;
    private CoordinatePair snapshot;

    internal SessionState(string d)
    {
        document = new FormulaExpression(d);
    }

    public SessionState Clone()
    {
        // Shallow copy: the clone shares the same document object, and only a non-null snapshot is
        // swapped for its aehh result.
        SessionState d = (SessionState)MemberwiseClone();
        if (snapshot != null)
        {
            d.snapshot = snapshot.aehh();
        }

        return d;
    }

    internal FormulaExpression GetDocument()
    {
        return document;
    }

    internal void SetDocument(FormulaExpression d)
    {
        document = d;
    }

    internal CoordinatePair GetSnapshot()
    {
        return snapshot;
    }

    internal void SetSnapshot(CoordinatePair d)
    {
        snapshot = d;
    }
}
