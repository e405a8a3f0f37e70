/*
 * Defines three database and log formats as static instances and supplies their load options.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class DatabaseFileType : FileType
    {
        public static readonly DatabaseFileType Nsf = new DatabaseFileType("nsf", "Lotus Notes Storage Format");

        public static readonly DatabaseFileType Log = new DatabaseFileType("log", "Log File");

        public static readonly DatabaseFileType Sql = new DatabaseFileType("sql", "Sql File");

        /// <summary>
        /// Returns a new DatabaseLoadOptions without setting Format, so the options do not record
        /// which of the three types produced them.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new DatabaseLoadOptions();
        }
    }
}
