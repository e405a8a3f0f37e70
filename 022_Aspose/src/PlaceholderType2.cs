internal sealed partial class PlaceholderType2
{
}
