// An enum of the library; its members are the ones its files use.
internal enum LayoutFlags
{
    CachedEvaluator,
    CachedParser,
    CachedFormatter,
    pkfu,
    pkhd,
    pkiv,
    PrintAll,
    Print,
    ExternalNames,
    SharedFormatter,
    SharedContext,
    SharedParser
}
