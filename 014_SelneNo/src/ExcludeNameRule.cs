using SelneNo.IO;
using System.Drawing.Drawing2D;

/// <summary>
/// Passes only for image content, and returns the negation of the reader check against the decoded
/// name.
/// </summary>
internal sealed class ExcludeNameRule : MimeTypeCheckBase
{
    /// <summary>Determines whether the specified reader is valid.</summary>
    /// <param name="treader">The reader.</param><param name="strErrorMsg">The error message.</param>
    /// <returns>True if is valid.</returns>
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore treader, string strErrorMsg)
    {
        // Content that is not an image always fails this rule.
        if (!MimeTypeCheckBase.IsImageContent(treader))
            return false;
        return !treader.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312677704));
    }
}
