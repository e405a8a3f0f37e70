/*
 * Builds inspection packages for a presentation document on demand and caches one per
 * InspectionMode. Processors are created lazily as a pair keyed by mode, PresentationSlideReader
 * for HiddenSlides and SlideCommentProcessor for Comments, and they feed a package through
 * FillPackage. Invalidate calls Render on the chosen processors and then drops every cached
 * package and the processors themselves, so the next GetPackage starts from new processor
 * instances.
 */
using GalnoRas.Metadata.Formats.Document;
internal sealed class PackageInspector
{
    private readonly PresentationDocument document;
    private readonly System.Collections.Generic.Dictionary<InspectionMode,PresentationInspectionPackage> packages;
    /// <summary>
    /// Null until EnsureProcessors runs, and null again after ClearCache.
    /// </summary>
    private System.Collections.Generic.Dictionary<InspectionMode,ElementBase4> processors;
    public PackageInspector(PresentationDocument document)
    {
        this.document=document;
        packages=new System.Collections.Generic.Dictionary<InspectionMode,PresentationInspectionPackage>();
    }

    public PresentationInspectionPackage GetPackage(InspectionMode mode)
    {
        if(!packages.ContainsKey(mode))
        {
            EnsureProcessors();
            PresentationInspectionPackage package=new PresentationInspectionPackage(this);
            // All collects from both processors into one package; a single mode uses only its own
            // processor; any other mode throws before anything is cached.
            switch(mode)
            {
                case InspectionMode.All:
                    foreach(ElementBase4 processor in processors.Values)
                    {
                        FillPackage(package,processor);
                    }

                    break;
                case InspectionMode.Comments:
                case InspectionMode.HiddenSlides:
                    FillPackage(package,processors[mode]);
                    break;
                default:
                    throw(new System.InvalidOperationException());
            }

            // The package is cached only after filling finishes, so if a processor throws, no
            // entry is left for that mode.
            packages.Add(mode,package);
        }

        return packages[mode];
    }

    public void Invalidate(InspectionMode mode)
    {
        EnsureProcessors();
        switch(mode)
        {
            case InspectionMode.All:
                foreach(ElementBase4 processor in processors.Values)
                {
                    processor.Render();
                }

                break;
            case InspectionMode.Comments:
            case InspectionMode.HiddenSlides:
                processors[mode].Render();
                break;
            default:
                throw(new System.InvalidOperationException());
        }

        // Clearing happens for every mode, so invalidating only Comments also discards a cached
        // All or HiddenSlides package.
        ClearCache();
    }

    private void EnsureProcessors()
    {
        if(processors!=null)
        {
            return;
        }

        processors=new System.Collections.Generic.Dictionary<InspectionMode,ElementBase4>
        {
            {
                InspectionMode.HiddenSlides,
                new PresentationSlideReader(document)
            },
            {
                InspectionMode.Comments,
                new SlideCommentProcessor(document)
            },
        };
    }

    private void FillPackage(PresentationInspectionPackage package,ElementBase4 processor)
    {
        // Dispatch is by runtime type; a processor of neither type leaves the package unchanged.
        PresentationSlideReader slideReader=processor as PresentationSlideReader;
        if(slideReader!=null)
        {
            package.SetHiddenSlides(slideReader.GetPresentationSlides());
        }

        SlideCommentProcessor commentProcessor=processor as SlideCommentProcessor;
        if(commentProcessor!=null)
        {
            package.SetComments(commentProcessor.GetPresentationComments());
        }
    }

    private void ClearCache()
    {
        packages.Clear();
        processors=null;
    }
}
