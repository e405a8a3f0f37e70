/// <summary>
/// Sets up its base filter with four fixed StringTable entries and adds nothing else.
/// </summary>
internal sealed class DefaultPalette : PropertyCopyingFilter {
    internal DefaultPalette() : 
            base(StringTable.cgza(1247611420), StringTable.cgza(1247617167), StringTable.cgza(1247617198), StringTable.cgza(1247617128)) {
    }
}
