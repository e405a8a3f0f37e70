/// <summary>
/// Contract that maps an untyped object argument to an IDataSource.
/// </summary>
internal interface IFactoryResolver
{
    IDataSource Resolve(object bins);
}
