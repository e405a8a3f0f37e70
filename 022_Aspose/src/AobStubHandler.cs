/// <summary>
/// Declares no members, so it behaves exactly like SmartObjectResourceLoader.
/// </summary>
internal sealed class AobStubHandler : SmartObjectResourceLoader
{
}
