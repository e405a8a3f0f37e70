using System;
using GalnoRas.Signature.Options;

/// <summary> <p>Text length limits for QR codes.</p>
/// <hr />   </summary>
internal sealed class QrCodeTextLimits
{
    
    /// <summary> <p>Check CreateTextSign request.</p></summary>
    /// <param name="request">The <see cref="QrCodeSignOptions" />.</param>
    public void Validate(QrCodeSignOptions request) {
      // Empty text is accepted when Data is set; the missing-data error needs both to be absent.
      if (string.IsNullOrEmpty(request.Text) && request.Data == null) {
        ErrorReporter2.ReportError("GALNORAS.SIGNATURE.QRCODE.VALIDATION.TEXTDATAISMISSING", Array.Empty<object>());
      }

      // A limit of zero or less turns its check off, and null text skips both length checks; with
      // a minimum of 3, "ab" is reported.
      if (this.GetMinLength() > 0 && request.Text != null && request.Text.Length < this.GetMinLength()) {
        ErrorReporter2.ReportError("GALNORAS.SIGNATURE.QRCODE.VALIDATION.ERROR", new object[] { string.Format("Input text has less than {0} symbols", (object) this.GetMinLength()) });
      }

      if (this.GetMaxLength() > 0 && request.Text != null && request.Text.Length > this.GetMaxLength()) {
        ErrorReporter2.ReportError("GALNORAS.SIGNATURE.QRCODE.VALIDATION.ERROR", new object[] { string.Format("Input text has more than {0} symbols", (object) this.GetMaxLength()) });
      }
    }

    
    /// <summary> Gets the min size.</summary>
    /// <returns>The min size.</returns>
    public int GetMinLength() {
      return this.minLength;
    }

    
    public void SetMinLength(int minSize) {
      this.minLength = minSize;
    }

    
    /// <summary> Gets the max size.</summary>
    /// <returns>The max size.</returns>
    public int GetMaxLength() {
      return this.maxLength;
    }

    
    public void SetMaxLength(int maxSize) {
      this.maxLength = maxSize;
    }

    
    /// <summary> <p>Initializes a new instance of the <see cref="QrCodeTextLimits" /> class.</p></summary>
    public QrCodeTextLimits(int minSize, int maxSize) {
      this.SetMinLength(minSize);
      this.SetMaxLength(maxSize);
    }

    private int minLength;
    private int maxLength;
}
