/// <summary>
/// Abstract IGlyphResolver whose TryExtract reports success as bool and must always assign its out
/// chunk.
/// </summary>
internal abstract class ExtractorBase:IGlyphResolver{public abstract bool TryExtract(IHasFlag source,out DataChunk3 chunk);}
