namespace Aspose.PSD.Extensions
{
    using System.Runtime.CompilerServices;
    using System.Drawing.Text;

    /// <summary>
    /// Extension methods of <see cref="StringFormat"/>
    /// </summary>
    public static class StringFormatExtensions
    {
        /// <summary>
        /// Creates copy of <paramref name="stringFormat"/> instance with new <see cref="System.Drawing.StringFormat"/> class instance of a Gdi library.
        /// </summary>
        /// <param name="stringFormat">A <see cref="StringFormat"/> instance to create copy version.</param>
        /// <returns>new <see cref="System.Drawing.StringFormat"/> for Gdi</returns>
        public static System.Drawing.StringFormat ToGdiStringFormat(this StringFormat stringFormat)
        {
            System.Drawing.StringFormat result = 
                null;

            if(stringFormat != null)
            {
                // The flags are passed both to the constructor and in the property assignment
                // below, so the result carries them either way.
                result = new System.Drawing.StringFormat((System.Drawing.StringFormatFlags)stringFormat.FormatFlags);

                result.Alignment = (System.Drawing.StringAlignment)stringFormat.Alignment;
                // Digit substitution is set before the remaining properties; the language and
                // method are taken from the source as they stand.
                result.SetDigitSubstitution(
                    stringFormat.DigitSubstitutionLanguage,
                    (System.Drawing.StringDigitSubstitute)stringFormat.DigitSubstitutionMethod);
                result.FormatFlags = (System.Drawing.StringFormatFlags)stringFormat.FormatFlags;
                result.HotkeyPrefix = (System.Drawing.Text.HotkeyPrefix)stringFormat.HotkeyPrefix;
                result.LineAlignment = (System.Drawing.StringAlignment)stringFormat.LineAlignment;
                result.Trimming = (System.Drawing.StringTrimming)stringFormat.Trimming;

                // The tab stops and the first offset are copied together in one call, because GDI+
                // sets them only as a pair.
                result.SetTabStops(
                    stringFormat.FirstTabOffset,
                    stringFormat.TabStops);
            }

            return result;
        }
    }
}
