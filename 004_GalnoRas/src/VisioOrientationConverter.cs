/// <summary>
/// Represents Visio converter.
/// </summary>
internal sealed class VisioOrientationConverter : DocumentMergerBase, IStreamTransformer
{
    public System.IO.Stream Transform(System.IO.Stream stream, ConversionOptions2 options)
    {
        // The returned stream is produced inside this using block, before the VisioDocument is
        // disposed.
        using (VisioDocument fileWrapper = new VisioDocument(stream, new DiagramLoader3(options.GetFileType(), options.GetLoadOptions()), true))
        {
            foreach (int pageNumber in options.GetPages())
            {
                // Page numbers are 1-based, so page 1 maps to Pages[0]. A page number of 0, or one
                // above the page count, has no matching index.
                var page = fileWrapper.resource.Pages[pageNumber - 1];
                var orientation = page.PageSheet.PrintProps.PrintPageOrientation.Value;
                var orientationSetting = options.GetPageOrientation();

                // Any setting other than Portrait or Landscape leaves the page's current
                // orientation in place, since that orientation is written back unchanged below.
                switch (orientationSetting)
                {
                    case PageOrientation3.Portrait:
                        orientation = Aspose.Diagram.PrintPageOrientationValue.Portrait;
                        break;
                    case PageOrientation3.Landscape:
                        orientation = Aspose.Diagram.PrintPageOrientationValue.Landscape;
                        break;
                }

                page.PageSheet.PrintProps.PrintPageOrientation.Value = orientation;
            }

            // PrepareDocument runs once, after all the selected pages have been changed. The
            // document is then saved in the file type taken from the options.
            PrepareDocument(fileWrapper.resource);
            return SaveDocument(fileWrapper.resource, options.GetFileType());
        }
    }
}
