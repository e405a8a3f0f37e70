internal sealed class PlaceholderType2
{
}
