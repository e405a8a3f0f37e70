internal sealed class PlaceholderContext
{
}
