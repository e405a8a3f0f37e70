/*
 * Checks every spreadsheet text option against the loaded cells, resetting each option to invalid
 * before CellsTextVerifier checks it. It skips text options of other classes and reports the
 * collection's overall IsValid.
 */
using GalnoRas.Signature.Options;

/// <summary>
/// Verifies text signatures in spreadsheets.
/// </summary>
internal sealed class TextVerificationHandler : SingletonBase<TextVerificationHandler>, IVerifier
{
    public bool Verify(VerifyOptionsHolder document)
    {
        foreach (VerifyOptions options in document.VerifyOptions.GetTextOptions())
        {
            CellsVerifyTextOptions textOptions = options as CellsVerifyTextOptions;
            if (textOptions != null)
            {
                textOptions.SetValid(false);
                SingletonBase<CellsTextVerifier>.Instance().VerifyCells(document, textOptions);
            }
        }
        return document.VerifyOptions.IsValid;
    }
}
