/*
 * Keeps a reference to a PSD image and throws ArgumentNullException on null at construction, so
 * the field is never null.
 */
using System;
using Aspose.PSD.FileFormats.Psd;

namespace Aspose.PSD
{
    internal sealed class PsdImageHolder
    {
        private readonly PsdImage image;

        internal PsdImageHolder(PsdImage image)
        {
            if(image == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1625621245));
            }
            this.image = image;
        }
    }
}
