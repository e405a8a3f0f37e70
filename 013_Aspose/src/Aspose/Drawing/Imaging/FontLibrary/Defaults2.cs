/*
 * Holds read-only static labels taken from the string table, two fixed integers and a parsed date;
 * its only constructor is private, so it is never instantiated.
 */
namespace Aspose.Drawing.Imaging.FontLibrary
{
    using System;
    using System.Globalization;

    [MarkerAttribute3]
    internal sealed class Defaults2
    {
        #region  Constructor

        private Defaults2()
        {
        }

        #endregion
        
        #region Version Variables

        public static readonly string FirstLabel = StringTable.Get(2013296841);
        public static readonly string SecondLabel = StringTable.Get(2013296841);
        public static readonly string ThirdLabel = StringTable.Get(2013296855);
        public static readonly int BlockSize = 22;
        public static readonly int Channels = 3;
        /// <summary>
        /// Parsing with a specific culture, not the current one, makes the result independent of
        /// the machine's culture settings.
        /// </summary>
        public static readonly DateTime ReleaseDate = DateTime.Parse(StringTable.Get(2013284214), CultureInfo.CreateSpecificCulture(StringTable.Get(2013284199)));

        #endregion

    }
}
