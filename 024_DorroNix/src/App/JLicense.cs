/*
 * Decodes one Base64 license constant and applies it to five document libraries, giving each
 * SetLicense call its own MemoryStream over the same bytes.
 */
using System;
using System.IO;

namespace DorroNix.App
{
    public class JLicense
    {
        const string LicenseContent = "YOUR_ASPOSE_LICENSE_BASE64";

        public static void SetTotal()
        {
            // Invalid Base64 throws FormatException here, before any library is licensed.
            var bytes = Convert.FromBase64String(LicenseContent);
            // Each library gets a fresh stream so that no call starts reading at a position moved
            // by an earlier call.
            new DraneZo.License().SetLicense(new MemoryStream(bytes));
            new ZenbeMex.License().SetLicense(new MemoryStream(bytes));
            new Aspose.Slides.License().SetLicense(new MemoryStream(bytes));
            new Aspose.Cells.License().SetLicense(new MemoryStream(bytes));
            new ZenviNor.License().SetLicense(new MemoryStream(bytes));
        }
    }
}
