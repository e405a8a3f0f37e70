using GalnoRas.Signature.Domain;
using System;

/// <summary>
/// Represents methods related to Metered usage
/// </summary>
internal sealed class SigningRateLimiter : SignedDocumentQueue
{
    /// <summary>
    /// Records signed documents in a time-bounded queue to cap the number of signings.
    /// </summary>
    private SignedDocumentInfo lastDocument;

    public SigningRateLimiter()
    {
    }

    private SignedDocumentInfo GetLastDocument()
    {
        return lastDocument;
    }

    private void SetLastDocument(SignedDocumentInfo value)
    {
        lastDocument = value;
    }

    /// <summary>
    /// Counts the signature.
    /// </summary>
    /// <param name="documentGuid">The document unique identifier.</param>
    /// <returns><c>true</c> if signature has not reached limit.</returns>
    internal override bool TryAdd(string documentGuid)
    {
        bool successConsumption = !EvaluationLimits.CheckLicense();
        if (!successConsumption)
        {
            successConsumption = Accepts(documentGuid);
        }

        return successConsumption;
    }

    /// <summary>
    /// Counts the signature.
    /// </summary>
    /// <param name="documentGuid">The document unique identifier.</param>
    /// <returns><c>true</c> if signature has not reached limit.</returns>
    internal override bool Accepts(string documentGuid)
    {
        // Documents are accepted while the queue holds fewer than EvaluationLimits.maxFontSize
        // entries.
        bool successConsumption = Documents().Count < EvaluationLimits.maxFontSize;
        if (!successConsumption && GetLastDocument() != null)
        {
            SignedDocumentInfo signedDocumentInfo = Documents().Peek();
            if (signedDocumentInfo != null)
            {
                // When the queue is full, the oldest entry frees its slot once more than 360000 ms
                // (6 minutes) of TickCount have passed.
                successConsumption = (Environment.TickCount - signedDocumentInfo.GetTickCount()) > 360000;
                if (successConsumption)
                {
                    Documents().Dequeue();
                }
            }
        }

        // Only accepted documents are queued and remembered as the last document.
        if (successConsumption)
        {
            SetLastDocument(new SignedDocumentInfo(documentGuid));
            Documents().Enqueue(GetLastDocument());
        }

        return successConsumption;
    }
}
