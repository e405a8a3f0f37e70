/*
 * Abstract file-backed source that adds only IsTemporal, which derived classes must answer.
 */
namespace SelneNo.Sources
{
    public abstract class FileSource : Source
    {
        public abstract bool IsTemporal { get; }
    }
}
