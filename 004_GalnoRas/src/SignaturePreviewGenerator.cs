/*
 * Renders signature previews for each page of the current job, treating the processor as a
 * TrialMaxDocumentsRule to reach the job and preview options; nothing happens if either is null.
 */
using System;
using System.IO;
using GalnoRas.Signature.Options;

/// <summary>
/// Renders previews for the pages of the current job.
/// </summary>
internal sealed class SignaturePreviewGenerator : TypeCache<SignaturePreviewGenerator>, IVisitor
{
    public void RenderPreviewPages(PreviewProcessor processor)
    {
        var rule = (TrialMaxDocumentsRule)(object)processor;
        IDocumentWriter job = rule.CurrentJob;
        PreviewOptions target = rule.GetPreviewOptions();
        if (job != null && target != null)
        {
            foreach (IFileInfo page in job.GetPages())
            {
                var ms = new MemoryStream();
                // The page stream is copied into memory and closed before the preview runs; the
                // shared options carry the page's file name only for that page, then are reset to
                // null.
                using (Stream source = page.OpenStream()) source.CopyTo(ms);

                target.SetFileName(page.FileName);
                using (var signature = new GalnoRas.Signature.Signature(ms))
                {
                    signature.GeneratePreview(target);
                    ms.Close();
                    ms.Dispose();
                }

                target.SetFileName((string)null);
            }
        }
    }
}
