/*
 * Builds MHT save options for a mail message; every call returns the same settings, since neither
 * the message nor the conversion options are read.
 */
using System;
using Aspose.Email;

internal sealed class MhtSaveOptionsProvider : LoadConverterBase<MailMessage, MhtSaveOptions>
{

        public override MhtSaveOptions ConvertItem(MailMessage inputContainer, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
        {
            MhtFormatOptions mhtformat = default(MhtFormatOptions);
            MhtSaveOptions mhtOptions = new MhtSaveOptions
            {
                CheckBodyContentEncoding = true,
                PreserveOriginalBoundaries = true
            };
			// These two flags replace the default value given to mhtformat above.
			mhtformat = MhtFormatOptions.WriteHeader | MhtFormatOptions.RenderVCardInfo;
			mhtOptions.RenderedContactFields = (ContactFieldsSet)256;
			mhtOptions.MhtFormatOptions = mhtformat;
            return mhtOptions;
        }
}
