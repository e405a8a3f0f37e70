/// <summary>
/// Creates an IStreamScanner for a given EntityHandle2 and integer index.
/// </summary>
internal interface IFactoryProvider{IStreamScanner Create(EntityHandle2 handle,int index);}
