/*
 * Opens a slides presentation from a stream, or from a document's stream and password. It rewinds
 * the stream first and applies the license settings to the load options.
 */
using System;
using System.IO;

using Aspose.Slides;

using Document = GalnoRas.Annotation.Document;
using License = GalnoRas.Annotation.License;

internal static class PresentationLoader
{
    internal static Presentation OpenPresentation(Stream stream, String password)
    {
        // begin reading with start
        stream.Seek(0, SeekOrigin.Begin);

        var options = (LoadOptions)null;
        // An empty password leaves the options null. A null password is not equal to empty, so it
        // still creates options, with Password set to null.
        if (password != "")
        {
            options = new LoadOptions { Password = password };
        }

        var success = License.LicenseUsage || License.SlidesLicenseUsage;
        PresentationOptions2.ApplyLicense(options, success);

        return new Presentation(stream, options);
    }

    internal static Presentation OpenPresentation(Document document)
    {
        var stream = document.Stream;
        var password = document.Password;
        var presentation = OpenPresentation(stream, password);
        return presentation;
    }
}
