/// <summary>
/// Produces an IImageLoader from a StreamContainer that the caller passes in.
/// </summary>
internal interface IStreamContainerLoader{IImageLoader Load(ZenviNor.StreamContainer container);}
