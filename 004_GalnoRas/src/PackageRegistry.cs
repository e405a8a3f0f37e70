/*
 * Builds and caches per-format inspection packages for one workbook document. GetPackage creates
 * the three inspectors on first use and fills a new package from one inspector, or from every
 * inspector for All. It stores the package so that later calls for the same format return that
 * same instance. ResetPackages re-runs the chosen inspectors and then clears the whole cache, so
 * the next GetPackage rebuilds from the re-run results. Both methods throw
 * InvalidOperationException for any format other than All, Comments, HiddenSheets and
 * DigitalSignatures.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Document;

internal sealed class PackageRegistry
{
    private readonly WorkbookDocument2 document;
    private readonly Dictionary<DocumentFormat4, GalnoRas.Metadata.Formats.Document.SpreadsheetInspectionPackage> packages;
    /// <summary>
    /// Null until LazyInitializeInspectors first runs; after that it holds exactly one inspector
    /// for each of the three single-format keys, which both public methods rely on when they index
    /// by type.
    /// </summary>
    private Dictionary<DocumentFormat4, ProcessorBase3> inspectors;

    public PackageRegistry(WorkbookDocument2 document)
    {
        this.packages = new Dictionary<DocumentFormat4, GalnoRas.Metadata.Formats.Document.SpreadsheetInspectionPackage>();
        this.document = document;
    }

    public GalnoRas.Metadata.Formats.Document.SpreadsheetInspectionPackage GetPackage(DocumentFormat4 type)
    {
        // On a cache miss a package is built once per format and reused, so callers asking for the
        // same type share one instance until ResetPackages clears the cache.
        if (!this.packages.ContainsKey(type))
        {
            LazyInitializeInspectors();
            SpreadsheetInspectionPackage package = new SpreadsheetInspectionPackage(this);
            switch (type)
            {
                case DocumentFormat4.All:
                    foreach (var i in this.inspectors.Values)
                    {
                        PlugToPackage(package, i);
                    }
                    break;
                case DocumentFormat4.Comments:
                case DocumentFormat4.HiddenSheets:
                case DocumentFormat4.DigitalSignatures:
                    PlugToPackage(package, this.inspectors[type]);
                    break;
                default:
                    throw new InvalidOperationException();
            }

            this.packages.Add(type, package);
        }

        return this.packages[type];
    }

    public void ResetPackages(DocumentFormat4 type)
    {
        LazyInitializeInspectors();
        switch (type)
        {
            case DocumentFormat4.All:
                {
                    foreach (var i in this.inspectors.Values)
                    {
                        i.Run();
                    }
                    break;
                }
            case DocumentFormat4.Comments:
            case DocumentFormat4.HiddenSheets:
            case DocumentFormat4.DigitalSignatures:
                {
                    this.inspectors[type].Run();
                    break;
                }
            default:
                {
                    throw new InvalidOperationException();
                }
        }

        // Every cached package is dropped, not only the one for type, because an All package also
        // carries data from the inspector that was just re-run.
        this.packages.Clear();
    }

    private void LazyInitializeInspectors()
    {
        if (this.inspectors != null)
        {
            return;
        }

        this.inspectors = new Dictionary<DocumentFormat4, ProcessorBase3>
        {
            { DocumentFormat4.Comments, new SpreadsheetCommentReader(this.document) },
            { DocumentFormat4.HiddenSheets, new XlsxInspector(this.document) },
            { DocumentFormat4.DigitalSignatures, new DigitalSignatureAdapter(this.document) }
        };
    }

    private void PlugToPackage(SpreadsheetInspectionPackage package, ProcessorBase3 inspector)
    {
        // Dispatch is by concrete type, and an inspector of any other type adds nothing to the
        // package.
        SpreadsheetCommentReader specific = inspector as SpreadsheetCommentReader;
        if (specific != null)
        {
            package.SetComments(specific.GetComments());
        }

        XlsxInspector specific2 = inspector as XlsxInspector;
        if (specific2 != null)
        {
            package.SetHiddenSheets(specific2.GetHiddenSheets());
        }

        DigitalSignatureAdapter specific3 = inspector as DigitalSignatureAdapter;
        if (specific3 != null)
        {
            package.SetDigitalSignatures(specific3.GetSignatures());
        }
    }
}
