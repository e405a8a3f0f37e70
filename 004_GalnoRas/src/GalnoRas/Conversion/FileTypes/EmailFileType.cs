/*
 * Defines email and mailbox formats as static instances. Load options are chosen per type, and
 * several types get dedicated classes. Conversion always uses one shared options class tagged with
 * the instance.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class EmailFileType : FileType
    {
        public static readonly EmailFileType Msg = new EmailFileType("msg", "Outlook Mail Message");

        public static readonly EmailFileType Eml = new EmailFileType("eml", "E-Mail Message");

        public static readonly EmailFileType Emlx = new EmailFileType("emlx", "Apple Mail Message");

        public static readonly EmailFileType Vcf = new EmailFileType("vcf", "Vcf document format");

        public static readonly EmailFileType Mbox = new EmailFileType("mbox", "Mbox document format");

        public static readonly EmailFileType Pst = new EmailFileType("pst", "Outlook Personal Information Store File");

        public static readonly EmailFileType Ost = new EmailFileType("ost", "Outlook Offline Data File");

        public static readonly EmailFileType Olm = new EmailFileType("olm", "Microsoft Outlook file for Mac Operating System.");

        internal override LoadOptions CreateLoadOptions()
        {
            // The checks compare against the singleton fields. Mbox, Vcf and Olm get dedicated
            // options without Format, Pst and Ost share PersonalStorageLoadOptions, and Msg, Eml
            // and Emlx fall through to EmailLoadOptions.
            if (this == EmailFileType.Mbox)
            {
                return new MboxLoadOptions();
            }
            if (this == EmailFileType.Vcf)
            {
                return new VcfLoadOptions();
            }
            if (this == EmailFileType.Pst)
            {
                // Format is set so that options from Pst and Ost, which share this class, still
                // record which of the two produced them.
                return new PersonalStorageLoadOptions
                {
                    Format = this
                };
            }
            if (this == EmailFileType.Ost)
            {
                return new PersonalStorageLoadOptions
                {
                    Format = this
                };
            }
            if (this == EmailFileType.Olm)
            {
                return new OlmLoadOptions();
            }
            // Reached only by Msg, Eml and Emlx; a new email type added above without its own
            // branch also lands here.
            return new EmailLoadOptions
            {
                Format = this
            };
        }

        /// <summary>
        /// Every email type uses EmailQuavaLioptions for conversion, including those that have
        /// dedicated load options.
        /// </summary>
        internal override QuavaLioptions CreateQuavaLioptions()
        {
            // For example, Pst gives EmailQuavaLioptions with Format equal to Pst, even though its
            // load options are PersonalStorageLoadOptions.
            return new EmailQuavaLioptions
            {
                Format = this
            };
        }
    }
}
