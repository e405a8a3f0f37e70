internal sealed class DifHandler : SaveOptions
{
    public DifHandler()
    {
        saveFormat = DocumentFormat.Dif;
    }

    internal DifHandler(SaveOptions options)
    {
        saveFormat = DocumentFormat.Dif;
        CopyFrom(options);
    }

    internal override SaveOptions Clone()
    {
        // Returns a copy; options copied in by the internal constructor are carried
        // over.
        return new DifHandler(this);
    }
}
