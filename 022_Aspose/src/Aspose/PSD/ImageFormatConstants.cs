/*
 * Static read-only format constants: three text values looked up from the string table, with name
 * and description using the same key, plus version numbers 26 and 11.
 */
namespace Aspose.PSD
{
    [ConstantsMarker]
    internal sealed class ImageFormatConstants
    {
        private ImageFormatConstants() { }

        public static readonly string titleText = StringTable.GetString(1625565652);

        public static readonly string nameText = StringTable.GetString(1625565656);

        public static readonly string descriptionText = StringTable.GetString(1625565656);

        public static readonly int majorVersion = 26;

        public static readonly int minorVersion = 11;
    }
}
