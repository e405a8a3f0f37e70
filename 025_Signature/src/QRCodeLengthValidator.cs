/*
 * Checks QR code sign options against an optional text length range. Options with neither Text nor
 * Data are rejected. MinLength and MaxLength apply only when above zero, and the default
 * constructor sets both to zero.
 */
using GalnoRas.Signature.Options;

/// <summary>
/// Checks the text length of QR code signatures.
/// </summary>
internal sealed class QRCodeLengthValidator
{
    public QRCodeLengthValidator() : this(0, 0)
    {
    }

    public QRCodeLengthValidator(int minLength, int maxLength)
    {
        MinLength = minLength;
        MaxLength = maxLength;
    }

    public int MinLength { get; set; }

    public int MaxLength { get; set; }

    public void Validate(QRCodeSignOptions options)
    {
        if (string.IsNullOrEmpty(options.Text) && options.Data == null)
        {
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204173), new object[0]);
        }
        // Length bounds look at Text alone, so an option carrying only Data passes them. With
        // MinLength 5, a Text of "abc" with length 3 is reported.
        if (MinLength > 0 && options.Text != null && options.Text.Length < MinLength)
        {
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204111), new object[] { string.Format(StringDecryptor.GetString(-2029203837), MinLength) });
        }
        if (MaxLength > 0 && options.Text != null && options.Text.Length > MaxLength)
        {
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204111), new object[] { string.Format(StringDecryptor.GetString(-2029203756), MaxLength) });
        }
    }
}
