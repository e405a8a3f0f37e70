using DraneZo;
using System.Collections.Generic;

/// <summary>
/// Image placement metrics accumulate in one list across every page passed to CollectImages.
/// </summary>
internal sealed class PageImageCollector
{
    private List<IDocumentMetrics> images;

    internal PageImageCollector()
    {
        this.SetImages(new List<IDocumentMetrics>());
    }

    internal void CollectImages(Page page)
    {
        ImagePlacementAbsorber placementAbsorber = new ImagePlacementAbsorber();
        // Accept runs the absorber over the page content and fills ImagePlacements.
        page.Accept(placementAbsorber);
        foreach (ImagePlacement imagePlacement in placementAbsorber.ImagePlacements)
        {
            // One entry per placement, so an image drawn twice yields two entries with the same
            // name.
            this.GetImages().Add(new ImagePlacementMetrics(imagePlacement, imagePlacement.Image.Name));
        }
    }

    internal List<IDocumentMetrics> GetImages()
    {
        return this.images;
    }

    internal void SetImages(List<IDocumentMetrics> value)
    {
        this.images = value;
    }

    /// <summary>
    /// Recursively walks an XForm looking for all the Image resources including those in sub-XForms
    /// </summary>
    /// <param name="xform">The XForm to search</param>
    /// <returns>The name collection of all images found within the XForm</returns>
    private static List<string> GetImageNames(XForm xform)
    {
        List<string> names = new List<string>();
        names.AddRange((IEnumerable<string>) xform.Resources.Images.Names);
        foreach (XForm form in xform.Resources.Forms)
        {
            List<string> childNames = new List<string>();
            // A child form whose BBox equals the parent's is not descended into, so its images are
            // left out.
            if (!form.BBox.Equals(xform.BBox))
                childNames = PageImageCollector.GetImageNames(form);
            foreach (string name in childNames)
            {
                // Only names coming from child forms are de-duplicated; the parent's own names are
                // added as they are.
                if (!names.Contains(name))
                    names.Add(name);
            }
        }
        return names;
    }
}
