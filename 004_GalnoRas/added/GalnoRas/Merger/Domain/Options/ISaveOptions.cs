namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Interface for the options of saving a merged document.
    /// </summary>
    public interface ISaveOptions
    {
    }
}
