/// <summary>
/// GetKind always throws a CorruptDataException carrying a resource message, so it never returns a
/// kind.
/// </summary>
internal class UnsupportedFeatureHandler : ChangeNotifier3
{
    internal override int GetKind()
    {
        throw new CorruptDataException(ResourceStrings2.GetString(-923731919));
    }
}
