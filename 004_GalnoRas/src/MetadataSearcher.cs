/*
 * Gathers metadata signatures from a presentation for every metadata search option held by the
 * walker's target and adds them to the search result. Built-in document properties are read by
 * fixed names, and custom properties are read by index and typed by trial reads. One collection is
 * shared across all options, and a name already in it is never added again, so the first option to
 * produce a name owns that signature. A cancel check runs after each option; the signatures
 * gathered so far are still added and the search type is still logged.
 */
using System;
using System.Linq;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Document = Aspose.Slides.Presentation;

internal sealed class MetadataSearcher : TypeCache<MetadataSearcher>, ISearchRefiner
{
    /// <summary>
    /// Returns the same result object it was given. It is left unchanged when the walker is not a
    /// presentation searcher or when no presentation is loaded.
    /// </summary>
    public SearchResult Refine(SearchResult searchResult, SearchResultWalker walker)
    {
        PresentationSignatureSearcher document = walker as PresentationSignatureSearcher;
        if (document == null)
        {
            return searchResult;
        }
        Document documentCore = document.Presentation();
        if (documentCore == null)
        {
            return searchResult;
        }
        MetadataSignatureCollection metadataFound = new MetadataSignatureCollection();
        // Option objects of other kinds are skipped, but the cancel check still runs for them, so
        // a cancel stops the loop even while non-metadata options are being passed over.
        foreach (SearchOptions options in walker.GetTarget().GetAll())
        {
            MetadataSearchOptions metadataOptions = options as MetadataSearchOptions;
            if (metadataOptions == null)
            {
                if (document.GetIsCanceled())
                {
                    break;
                }
                continue;
            }
            // String properties go to the overload that ignores null or empty values. Other
            // property types, such as CreatedTime or the double from TotalSeconds, go to the
            // object overload and are added whatever their value.
            if (metadataOptions.IncludeBuiltinProperties)
            {
                AddIfNeeded(metadataOptions, metadataFound, "ApplicationTemplate", documentCore.DocumentProperties.ApplicationTemplate);
                AddIfNeeded(metadataOptions, metadataFound, "AppVersion", documentCore.DocumentProperties.AppVersion);
                AddIfNeeded(metadataOptions, metadataFound, "Author", documentCore.DocumentProperties.Author);
                AddIfNeeded(metadataOptions, metadataFound, "Category", documentCore.DocumentProperties.Category);
                AddIfNeeded(metadataOptions, metadataFound, "Comments", documentCore.DocumentProperties.Comments);
                AddIfNeeded(metadataOptions, metadataFound, "Company", documentCore.DocumentProperties.Company);
                AddIfNeeded(metadataOptions, metadataFound, "ContentStatus", documentCore.DocumentProperties.ContentStatus);
                AddIfNeeded(metadataOptions, metadataFound, "ContentType", documentCore.DocumentProperties.ContentType);
                AddIfNeeded(metadataOptions, metadataFound, "CreatedTime", documentCore.DocumentProperties.CreatedTime);
                AddIfNeeded(metadataOptions, metadataFound, "HyperlinkBase", documentCore.DocumentProperties.HyperlinkBase);
                AddIfNeeded(metadataOptions, metadataFound, "Keywords", documentCore.DocumentProperties.Keywords);
                AddIfNeeded(metadataOptions, metadataFound, "LastPrinted", documentCore.DocumentProperties.LastPrinted);
                AddIfNeeded(metadataOptions, metadataFound, "LastSavedBy", documentCore.DocumentProperties.LastSavedBy);
                AddIfNeeded(metadataOptions, metadataFound, "LastSavedTime", documentCore.DocumentProperties.LastSavedTime);
                AddIfNeeded(metadataOptions, metadataFound, "Manager", documentCore.DocumentProperties.Manager);
                AddIfNeeded(metadataOptions, metadataFound, "NameOfApplication", documentCore.DocumentProperties.NameOfApplication);
                AddIfNeeded(metadataOptions, metadataFound, "PresentationFormat", documentCore.DocumentProperties.PresentationFormat);
                AddIfNeeded(metadataOptions, metadataFound, "RevisionNumber", documentCore.DocumentProperties.RevisionNumber);
                AddIfNeeded(metadataOptions, metadataFound, "SharedDoc", documentCore.DocumentProperties.SharedDoc);                   
                AddIfNeeded(metadataOptions, metadataFound, "Subject", documentCore.DocumentProperties.Subject);
                AddIfNeeded(metadataOptions, metadataFound, "Title", documentCore.DocumentProperties.Title);
                AddIfNeeded(metadataOptions, metadataFound, "TotalEditingTime", documentCore.DocumentProperties.TotalEditingTime.TotalSeconds);
            }
            // Custom properties are read by position from 0 to count minus one and looked up again
            // by name when their value is read.
            int count = documentCore.DocumentProperties.CountOfCustomProperties;
            for (int i = 0; i < count; i++)
            {
                string name = documentCore.DocumentProperties.GetCustomPropertyName(i);
                if (metadataOptions.MatchesSignature(metadataFound, name))
                {
                    // Returns null when the name is already present or when no typed read
                    // succeeds, so only a newly added signature gets this option attached.
                    PresentationMetadataSignature signature = AddSignatureIfMissing(metadataFound, documentCore, name);
                    if (signature != null)
                    {
                        // and adding the options to the signature
                        signature.SetSearchOptions(metadataOptions);
                    }
                }
            }
            // Checked only after an option has been fully processed, so a cancel never leaves an
            // option half handled.
            if (document.GetIsCanceled())
            {
                break;
            }
        }
        // Runs even after a cancel, so partial results are still reported.
        foreach (MetadataSignature signature in metadataFound)
        {
            searchResult.AddSignature(signature);
        }
        document.LogSearchType(SignatureType.Metadata);
        return searchResult;
    }

    // Add metadata signature if it is found
    internal static PresentationMetadataSignature AddSignatureIfMissing(MetadataSignatureCollection signatures, Document documentCore, string name)
    {
        // Returns null for a name already in the collection, so a later option cannot replace or
        // change an earlier signature.
        PresentationMetadataSignature signature = null;
        if (!signatures.Contains(name))
        {
            signature = CreateSignature(documentCore, name);
            if (signature != null)
            {
                signatures.Add(signature);
            }
        }
        return signature;
    }

    // Get custom metadata value                        
    internal static PresentationMetadataSignature CreateSignature(Document documentCore, string name)
    {
        // Typed reads are tried in this order: bool, int, float, double, date, text. The first
        // read that does not throw decides the signature's value type, so a property that reads as
        // an int is never tried as a float or a double.
        PresentationMetadataSignature signature = CreateBooleanSignature(documentCore, name);
        if (signature == null)
        {
            signature = CreateIntegerSignature(documentCore, name);
        }
        if (signature == null)
        {
            signature = CreateSingleSignature(documentCore, name);
        }
        if (signature == null)
        {
            signature = CreateDoubleSignature(documentCore, name);
        }
        if (signature == null)
        {
            signature = CreateDateSignature(documentCore, name);
        }
        if (signature == null)
        {
            signature = CreateTextSignature(documentCore, name);
        }
        return signature;
    }

    /// <summary>
    /// Any exception from the read is swallowed and yields null, which makes CreateSignature move
    /// on to the next type.
    /// </summary>
    internal static PresentationMetadataSignature CreateBooleanSignature(Document documentCore, string name)
    {
        PresentationMetadataSignature signature = null;
        try
        {
            bool value;
            documentCore.DocumentProperties.GetCustomPropertyValue(name, out value);
            signature = new PresentationMetadataSignature(name, value);
        }
        catch
        {
        }
        return signature;
    }

    internal static PresentationMetadataSignature CreateIntegerSignature(Document documentCore, string name)
    {
        PresentationMetadataSignature signature = null;
        try
        {
            int value;
            documentCore.DocumentProperties.GetCustomPropertyValue(name, out value);
            signature = new PresentationMetadataSignature(name, value);
        }
        catch
        {
        }
        return signature;
    }

    internal static PresentationMetadataSignature CreateDoubleSignature(Document documentCore, string name)
    {
        PresentationMetadataSignature signature = null;
        try
        {
            double value;
            documentCore.DocumentProperties.GetCustomPropertyValue(name, out value);
            signature = new PresentationMetadataSignature(name, value);
        }
        catch
        {
        }
        return signature;
    }
    internal static PresentationMetadataSignature CreateSingleSignature(Document documentCore, string name)
    {
        // The value starts at zero because it is passed by ref, and C# requires a ref argument to
        // be definitely assigned before the call.
        float value = 0;
        PresentationMetadataSignature signature = null;
        try
        {
            documentCore.DocumentProperties.GetCustomPropertyValue(name, ref value);
            signature = new PresentationMetadataSignature(name, value);
        }
        catch
        {
        }
        return signature;
    }

    internal static PresentationMetadataSignature CreateDateSignature(Document documentCore, string name)
    {
        DateTime value;
        PresentationMetadataSignature signature = null;
        if (signature == null)
        {
            try
            {
                documentCore.DocumentProperties.GetCustomPropertyValue(name, out value);
                signature = new PresentationMetadataSignature(name, value);
            }
            catch
            {
            }
        }
        return signature;
    }

    /// <summary>
    /// Last in the chain; if this read also throws, the property gets no signature at all.
    /// </summary>
    internal static PresentationMetadataSignature CreateTextSignature(Document documentCore, string name)
    {
        PresentationMetadataSignature signature = null;
        try
        {
            string value;
            documentCore.DocumentProperties.GetCustomPropertyValue(name, out value);
            signature = new PresentationMetadataSignature(name, value);
        }
        catch
        {
        }
        return signature;
    }


    /// <summary>
    /// Skips null or empty strings, so a blank built-in text property never becomes a signature.
    /// </summary>
    private void AddIfNeeded(MetadataSearchOptions options, MetadataSignatureCollection metadataFound, string name, string property)
    {
        if (!string.IsNullOrEmpty(property) && !metadataFound.Contains(name))
        {
            PresentationMetadataSignature signature = new PresentationMetadataSignature(name, property);
            signature.SetSearchOptions(options);
            metadataFound.Add(signature);
        }
    }

    /// <summary>
    /// Adds the value without checking it; only a name already in the collection prevents the add.
    /// </summary>
    private void AddIfNeeded(MetadataSearchOptions options, MetadataSignatureCollection metadataFound, string name, object property)
    {
        if (!metadataFound.Contains(name))
        {
            PresentationMetadataSignature signature = new PresentationMetadataSignature(name, property);
            signature.SetSearchOptions(options);
            metadataFound.Add(signature);
        }
    }    
}
