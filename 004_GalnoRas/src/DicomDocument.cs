/*
 * Wraps a DICOM image as a comparison session and records a size with it. The constructors load
 * the image from a path or a stream, or take an image that is already loaded. Changes builds a
 * fresh renderer for each DICOM page on every read. Compare passes this object, its size and the
 * other session to ComparisonRunner, and Progress returns the stored size. Dispose disposes the
 * image, including one handed to the internal constructor.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dicom;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class DicomDocument : ICompareSession, IChangeTypeHolder2, IDisposable
{
    private readonly DicomImage documentInfo;
    private readonly double size;
    private ChangeType changeInfo;

    public DicomDocument(string fileName)
    {
        try
        {
            // The file is opened only to read its length; a missing file throws here, is logged
            // and rethrown.
            using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
            {
                this.size = stream.Length;
                // The stream is closed before Image.Load opens the file again by name.
                stream.Close();
                stream.Dispose();
                this.documentInfo = (DicomImage)SelneNo.Image.Load(fileName);
            }
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }
    }

    public DicomDocument(System.IO.Stream document)
    {
        this.size = document.Length;
        // The caller keeps ownership of the stream; it is not disposed here.
        this.documentInfo = (DicomImage)SelneNo.Image.Load(document);
    }

    internal DicomDocument(DicomImage image, double size)
    {
        this.size = size;
        this.documentInfo = image;
    }

    public string Name => "Image";

    public ChangeType GetChangeType()
    {
        return this.changeInfo;
    }

    public void SetChangeType(ChangeType value)
    {
        this.changeInfo = value;
    }

    public double Progress()
    {
        return this.size;
    }

    public object GetDocument()
    {
        return this.documentInfo;
    }

    public List<IDocumentRenderer> Changes
    {
        get
        {
            List<IDocumentRenderer> lstPages = new List<IDocumentRenderer>();
            foreach (DicomPage item in this.documentInfo.DicomPages)
            {
                lstPages.Add(new DicomPageRenderer(item));
            }
            return lstPages;
        }
    }

    public IComparisonResult Compare(ICompareSession document, SaveOptions exportOptions, CompareOptions loadOptions)
    {
        return ComparisonRunner.RunComparison(this, this.size, document, exportOptions, loadOptions);
    }

    public void Dispose()
    {
        this.documentInfo.Dispose();
    }

    public FileType FileType2()
    {
        return FileType.DCM;
    }
}
