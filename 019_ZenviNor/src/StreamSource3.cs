/*
 * Serializable abstract stream source that supplies a stream, its length and its availability.
 */
using System.IO;

[System.Serializable]
abstract class StreamSource3
{
    [Portable(true)]
    public abstract Stream GetStream();
    public abstract int GetLength();
    public abstract bool IsAvailable();
}
