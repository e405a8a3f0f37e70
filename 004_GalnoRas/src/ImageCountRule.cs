using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Outer class for internal rule 
/// </summary>
internal sealed class ImageCountRule : SearchResultWalker, IDocumentProperties2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ISignatureHost settings;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<DocumentResultState> imageCountList = new List<DocumentResultState>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageCountRule"/> class.
    /// </summary>
    /// <param name="settings"></param>
    internal ImageCountRule(SignatureSettings settings) : base(TypeCache<DiagnosticLogger>.GetOrCreate(), TypeCache<SignatureResultFactory>.GetOrCreate(), settings)
    {
        // The image content handler is set once at construction.
        SetContentHandler(TypeCache<ImageLoader11>.GetOrCreate());
    }

    #region Properties

    public ISignatureHost GetSettings3()
    {
        return settings;
    }

    public void SetSettings(ISignatureHost value)
    {
        settings = value;
    }

    /// <summary>
    /// Gets the list of image count entries
    /// </summary>
    public List<DocumentResultState> GetEntries()
    {
        // This returns the live list rather than a copy. Items added or removed through it are the
        // ones disposed later.
        return imageCountList;
    }
    #endregion

    #region Methods

    internal override void Visit(SearchResult result, SearchOptions options, SignatureSearchParameters searchParameters, BarcodeVerifier2.SearchHandler handler)
    {
        // This rule takes no part in walking search results; any call throws.
        throw new InvalidOperationException();
    }

    ///<summary>
    /// Adds an entry for the image frame
    /// </summary>
    /// <param name="frame"></param>
    /// <returns></returns>
    internal DocumentResultState AddItem(IImageFrame frame)
    {
        // Each frame gets its own entry. This rule owns the entry and disposes it when content
        // handling is applied.
        var visualRule = new DocumentResultState(frame);
        GetEntries().Add(visualRule);
        return visualRule;
    }

    /// <summary>
    /// Gets the max value.
    /// </summary>
    /// <returns></returns>
    internal override int GetTrialPageLimit()
    {
        // The limit is the trial configuration's maximum image count. The key below names the
        // matching message.
        return ProbeConfig.TrialVersionConfig.GetMaxImageCount();
    }

    /// <summary>
    /// Gets the const msg name.
    /// </summary>
    /// <returns></returns>
    internal override string GetTrialPageLimitKey()
    {
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXIMGLRCOUNT";
    }

    internal override void ApplyContentHandler()
    {
        // The base step runs before the entries are disposed. After this the list is empty, so
        // later AddItem calls start fresh.
        base.ApplyContentHandler();
        if (GetEntries() != null)
        {
            if (GetEntries().Count > 0)
            {
                foreach (DocumentResultState imageCount in GetEntries())
                {
                    imageCount.Dispose13();
                }
                GetEntries().Clear();
            }
        }
    }
    #endregion
}
