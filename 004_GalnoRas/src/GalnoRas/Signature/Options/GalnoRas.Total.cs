/*
 * Holds option objects for digital signing and searching, plus a small typed string entry.
 * DicomXmpEntry pairs a DicomXmpType with a value and formats itself through the reverse of
 * DicomXmpMapper's name-to-type mapping. DigitalSearchOptions only stores filter values.
 * DigitalSignOptions keeps its certificate location in a SignatureCertificateProvider created by
 * the parameterless constructor, then turns its settings, through the DigitalSignatureSettings
 * built by CreateSignatureContext, into PDF, spreadsheet, presentation and ZenbeMex signature
 * objects. GetMetaInfo calls CreateSignature once per selected PDF page, or once for other
 * document types, adds each result to the options' signature list and numbers the meta info after
 * the base entries.
 */
namespace GalnoRas.Signature.Options
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public sealed class DicomXmpEntry
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DicomXmpType entryType;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string entryValue;

    public DicomXmpEntry(DicomXmpType type, string value)
    {
      this.SetType(type);
      this.SetValue(value);
    }

    public DicomXmpType Type
    {
      get
      {
        return this.entryType;
      }
    }

    private void SetType(DicomXmpType type)
    {
      this.entryType = type;
    }

    public string Value
    {
      get
      {
        return this.entryValue;
      }
    }

    private void SetValue(string value)
    {
      this.entryValue = value;
    }

    /// <summary>
    /// Looks up the name by scanning the mapping for the first pair whose value equals Type, so the
    /// mapping is searched in reverse. If the mapping has a pair with key K and value equal to
    /// Type, the result is "K: " followed by Value. If no pair matches, FirstOrDefault yields a
    /// default pair with a null Key, and the result begins with ": ".
    /// </summary>
    public override string ToString()
    {
      return System.Linq.Enumerable.FirstOrDefault<System.Collections.Generic.KeyValuePair<string, DicomXmpType>>(System.Linq.Enumerable.Where<System.Collections.Generic.KeyValuePair<string, DicomXmpType>>((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, DicomXmpType>>) DicomXmpMapper.GetTypeMapping(), new System.Func<System.Collections.Generic.KeyValuePair<string, DicomXmpType>, bool>(this.MatchesType))).Key + ": " + this.Value;
    }

    /// <summary>
    /// Predicate for the ToString lookup. If several names map to the same type, whichever the
    /// enumeration yields first wins.
    /// </summary>
    private bool MatchesType(System.Collections.Generic.KeyValuePair<string, DicomXmpType> entry)
    {
      return entry.Value == this.Type;
    }
  }
}

namespace GalnoRas.Signature.Options
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class DigitalSearchOptions : SearchOptions
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string comments;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<System.DateTime> signDateTimeFrom;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<System.DateTime> signDateTimeTo;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string subjectName;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string issuerName;

    public string Comments
    {
      get
      {
        return this.comments;
      }
      set
      {
        this.comments = value;
      }
    }

    public System.Nullable<System.DateTime> SignDateTimeFrom
    {
      get
      {
        return this.signDateTimeFrom;
      }
      set
      {
        this.signDateTimeFrom = value;
      }
    }

    public System.Nullable<System.DateTime> SignDateTimeTo
    {
      get
      {
        return this.signDateTimeTo;
      }
      set
      {
        this.signDateTimeTo = value;
      }
    }

    public string SubjectName
    {
      get
      {
        return this.subjectName;
      }
      set
      {
        this.subjectName = value;
      }
    }

    public string IssuerName
    {
      get
      {
        return this.issuerName;
      }
      set
      {
        this.issuerName = value;
      }
    }
  }
}

namespace GalnoRas.Signature.Options
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class DigitalSignOptions : ImageSignOptions
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string reason;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string contact;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string location;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string password;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GalnoRas.Signature.Domain.DigitalSignature signature;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool visible;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GalnoRas.Signature.Domain.XAdESType xadesType;
    /// <summary>
    /// Set and read only through the internal accessors below. CreateSignature does not use it; it
    /// gives each BaseSignature a fresh Guid string instead.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Guid signatureId;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SignatureCertificateProvider certificateSource;

    /// <summary>
    /// The certificate source must be created first, because the CertificateFilePath and
    /// CertificateStream setters used by the chained constructors call into it. Every other
    /// constructor chains here, directly or through the single-argument forms, so the provider is
    /// never null after construction. Signature starts as an empty DigitalSignature, which lets
    /// OnReset pass even when no certificate path or stream is given.
    /// </summary>
    public DigitalSignOptions()
    {
      this.SetCertificateSource(new SignatureCertificateProvider());
      this.Signature = new GalnoRas.Signature.Domain.DigitalSignature();
      this.SetSignatureType(GalnoRas.Signature.Domain.SignatureType.Digital);
      this.Margin = new GalnoRas.Signature.Domain.Padding();
      this.HorizontalAlignment = GalnoRas.Signature.Domain.HorizontalAlignment.None;
      this.VerticalAlignment = GalnoRas.Signature.Domain.VerticalAlignment.None;
      this.Visible = true;
    }

    public DigitalSignOptions(string certificateFilePath)
      : this()
    {
      this.CertificateFilePath = certificateFilePath;
    }

    public DigitalSignOptions(System.IO.Stream certificateStream)
      : this()
    {
      this.CertificateStream = certificateStream;
    }

    /// <summary>
    /// Runs the parameterless constructor, then sets the certificate path, then sets the image. The
    /// three-level chain keeps the provider set up before both setters run.
    /// </summary>
    public DigitalSignOptions(string certificateFilePath, string imageFilePath)
      : this(certificateFilePath)
    {
      this.ImageFilePath = imageFilePath;
    }

    public DigitalSignOptions(string certificateFilePath, System.IO.Stream appearenceImageStream)
      : this(certificateFilePath)
    {
      this.ImageStream = appearenceImageStream;
    }

    public DigitalSignOptions(System.IO.Stream certificateStream, string imageFilePath)
      : this(certificateStream)
    {
      this.ImageFilePath = imageFilePath;
    }

    public DigitalSignOptions(System.IO.Stream certificateStream, System.IO.Stream appearenceImageStream)
      : this(certificateStream)
    {
      this.ImageStream = appearenceImageStream;
    }

    public string Reason
    {
      get
      {
        return this.reason;
      }
      set
      {
        this.reason = value;
      }
    }

    public string Contact
    {
      get
      {
        return this.contact;
      }
      set
      {
        this.contact = value;
      }
    }

    public string Location
    {
      get
      {
        return this.location;
      }
      set
      {
        this.location = value;
      }
    }

    public string Password
    {
      get
      {
        return this.password;
      }
      set
      {
        this.password = value;
      }
    }

    public GalnoRas.Signature.Domain.DigitalSignature Signature
    {
      get
      {
        return this.signature;
      }
      set
      {
        this.signature = value;
      }
    }

    /// <summary>
    /// No field of its own: the getter and setter read and write the path held by the certificate
    /// provider.
    /// </summary>
    public string CertificateFilePath
    {
      get
      {
        return this.GetCertificateSource().GetFilePath();
      }
      set
      {
        this.GetCertificateSource().SetFilePath(value);
      }
    }

    /// <summary>
    /// Like CertificateFilePath, this stores nothing itself and goes through the provider. The
    /// provider holds the stream reference; this class does not open or dispose it.
    /// </summary>
    public System.IO.Stream CertificateStream
    {
      get
      {
        return this.GetCertificateSource().GetContentStream();
      }
      set
      {
        this.GetCertificateSource().SetContentStream(value);
      }
    }

    public bool Visible
    {
      get
      {
        return this.visible;
      }
      set
      {
        this.visible = value;
      }
    }

    public GalnoRas.Signature.Domain.XAdESType XAdESType
    {
      get
      {
        return this.xadesType;
      }
      set
      {
        this.xadesType = value;
      }
    }

    internal System.Guid GetSignatureId()
    {
      return this.signatureId;
    }

    internal void SetSignatureId(System.Guid id)
    {
      this.signatureId = id;
    }

    /// <summary>
    /// Asks the provider first, passing this instance, the Password and true. Only when that
    /// returns null does it fall back to Signature.Certificate, and it returns null if both are
    /// missing.
    /// </summary>
    internal System.Security.Cryptography.X509Certificates.X509Certificate2 GetCertificate()
    {
      System.Security.Cryptography.X509Certificates.X509Certificate2 x509Certificate2 = this.GetCertificateSource().GetCertificate((SignOptions) this, this.Password, true);
      if (x509Certificate2 == null && this.Signature != null && this.Signature.Certificate != null)
        x509Certificate2 = this.Signature.Certificate;
      return x509Certificate2;
    }

    /// <summary>
    /// The spreadsheet signature is built from the provider using the Password, plus the comments
    /// and sign time from a new settings context.
    /// </summary>
    internal Aspose.Cells.DigitalSignatures.DigitalSignature CreateSolvoRixellsSignature()
    {
      DigitalSignatureSettings settings = this.CreateSignatureContext();
      Aspose.Cells.DigitalSignatures.DigitalSignature cellsSignature = this.GetCertificateSource().CreateSpreadsheetSignature(this, this.Password, settings.GetComments(), settings.GetSignTime());
      // Any value other than None selects XAdES. The specific GalnoRas value is not carried over.
      if (this.XAdESType != GalnoRas.Signature.Domain.XAdESType.None)
        cellsSignature.XAdESType = Aspose.Cells.DigitalSignatures.XAdESType.XAdES;
      return cellsSignature;
    }

    /// <summary>
    /// Unlike the spreadsheet path, only the comments from the settings context are passed on; no
    /// sign time or XAdES choice reaches this object.
    /// </summary>
    internal Aspose.Slides.DigitalSignature CreateGalsaRioSignature()
    {
      DigitalSignatureSettings settings = this.CreateSignatureContext();
      return this.GetCertificateSource().GetSlidesSignature(this, this.Password, settings.GetComments());
    }

    internal SignatureCertificateProvider GetCertificateSource()
    {
      return this.certificateSource;
    }

    private void SetCertificateSource(SignatureCertificateProvider source)
    {
      this.certificateSource = source;
    }

    /// <summary>
    /// Base resources are released first. The provider is cleared only if present, so this also
    /// copes with a partly built instance.
    /// </summary>
    internal override void ResetResources()
    {
      base.ResetResources();
      if (this.GetCertificateSource() == null)
        return;
      this.GetCertificateSource().ResetSource();
    }

    /// <summary>
    /// Returns early when any of a certificate path, a stream or a Signature object is available.
    /// Only when all three are missing does it call FormatText with the missing-certificate key.
    /// Because the constructor sets Signature, this branch is reached only if Signature was later
    /// set to null.
    /// </summary>
    internal override void OnReset()
    {
      if (!string.IsNullOrEmpty(this.CertificateFilePath) || this.CertificateStream != null || this.Signature != null)
        return;
      this.FormatText("GALNORAS.SIGNATURE.OPTIONS.VALIDATION.CERTIFICATEISMISSING", System.Array.Empty<string>());
    }

    /// <summary>
    /// Only a PDF document with an Appearance set gets the image renderer. Every other case,
    /// including PDF without an appearance, gets the plain transparent renderer.
    /// </summary>
    internal override TransparentSignatureRenderer CreateStreamFactory()
    {
      if (this.DocumentType == GalnoRas.Signature.Domain.DocumentType.Pdf && this.Appearance != null)
        return new SignatureImageRenderer();
      return new TransparentSignatureRenderer();
    }

    internal virtual ImageSignOptions CreateImageOptions()
    {
      return (ImageSignOptions) null;
    }

    /// <summary>
    /// Follows the same order as GetCertificate: the provider's holder comes first. When that is
    /// null, a holder is built from the raw bytes of Signature.Certificate with the same Password.
    /// The result is null when neither source exists.
    /// </summary>
    internal ZenbeMex.DigitalSignatures.CertificateHolder CreateZenbeMexHolder()
    {
      ZenbeMex.DigitalSignatures.CertificateHolder certificateHolder = this.GetCertificateSource().GetWordsCertificateHolder((SignOptions) this, this.Password);
      if (certificateHolder == null && this.Signature != null && this.Signature.Certificate != null)
        certificateHolder = ZenbeMex.DigitalSignatures.CertificateHolder.Create(this.Signature.Certificate.GetRawCertData(), this.Password);
      return certificateHolder;
    }

    internal DigitalSignatureSettings CreateSignatureContext()
    {
      return new DigitalSignatureSettings(this);
    }

    /// <summary>
    /// The PKCS#7 signature comes from the provider and gets the appearance built by
    /// CreatePdfAppearance. The time stamp from the same settings is applied last.
    /// </summary>
    internal DraneZo.Forms.Signature CreatePdfFormSignature(DigitalSignatureSettings settings)
    {
      DraneZo.Forms.Signature pdfSignature = this.GetCertificateSource().GetPkcs7Signature((SignOptions) this, this.Password);
      pdfSignature.CustomAppearance = this.CreatePdfAppearance();
      System.DateTime signTime = settings.GetSignTime();
      // A UTC sign time is shown as local time. For example, 12:00 UTC becomes 14:00 on a machine
      // at UTC+2. Local or unspecified times are passed through unchanged.
      if (signTime.Kind == System.DateTimeKind.Utc)
        pdfSignature.Date = settings.GetSignTime().ToLocalTime();
      else
        pdfSignature.Date = settings.GetSignTime();
      pdfSignature.ShowProperties = settings.GetShowProperties();
      SignatureHelper5.ApplyTimeStamp(pdfSignature, settings.GetTimeStamp());
      return pdfSignature;
    }

    /// <summary>
    /// Falls back to a default PdfDigitalSignatureAppearance when Appearance is missing or of
    /// another type, so the label and colour reads below never see null.
    /// </summary>
    internal DraneZo.Forms.SignatureCustomAppearance CreatePdfAppearance()
    {
      GalnoRas.Signature.Options.Appearances.PdfDigitalSignatureAppearance signatureAppearance = this.Appearance as GalnoRas.Signature.Options.Appearances.PdfDigitalSignatureAppearance;
      if (signatureAppearance == null)
        signatureAppearance = new GalnoRas.Signature.Options.Appearances.PdfDigitalSignatureAppearance();
      DraneZo.Forms.SignatureCustomAppearance signatureCustomAppearance = new DraneZo.Forms.SignatureCustomAppearance();
      // Each Show flag needs both a non-empty label and a non-empty value. For example, with
      // ReasonLabel "Reason" and an empty Reason, ShowReason is false while the label is still
      // copied.
      signatureCustomAppearance.ShowContactInfo = !string.IsNullOrEmpty(signatureAppearance.ContactInfoLabel) && !string.IsNullOrEmpty(this.Contact);
      signatureCustomAppearance.ShowReason = !string.IsNullOrEmpty(signatureAppearance.ReasonLabel) && !string.IsNullOrEmpty(this.Reason);
      signatureCustomAppearance.ShowLocation = !string.IsNullOrEmpty(signatureAppearance.LocationLabel) && !string.IsNullOrEmpty(this.Location);
      signatureCustomAppearance.ContactInfoLabel = signatureAppearance.ContactInfoLabel;
      signatureCustomAppearance.ReasonLabel = signatureAppearance.ReasonLabel;
      signatureCustomAppearance.LocationLabel = signatureAppearance.LocationLabel;
      signatureCustomAppearance.DigitalSignedLabel = signatureAppearance.DigitalSignedLabel;
      signatureCustomAppearance.DateSignedAtLabel = signatureAppearance.DateSignedAtLabel;
      signatureCustomAppearance.BackgroundColor = DraneZo.Color.FromRgb(signatureAppearance.Background);
      signatureCustomAppearance.ForegroundColor = DraneZo.Color.FromRgb(signatureAppearance.Foreground);
      // Font family and size are copied only when set, with the size only when positive. Otherwise
      // the new appearance object's own defaults stay in place.
      if (!string.IsNullOrEmpty(signatureAppearance.FontFamilyName))
        signatureCustomAppearance.FontFamilyName = signatureAppearance.FontFamilyName;
      if (signatureAppearance.FontSize > 0.0)
        signatureCustomAppearance.FontSize = signatureAppearance.FontSize;
      return signatureCustomAppearance;
    }

    internal bool IsAppearanceEnabled()
    {
      return true;
    }

    /// <summary>
    /// Builds one BaseSignature describing what will be signed, filled from this instance's
    /// certificate, settings and bounds.
    /// </summary>
    internal override GalnoRas.Signature.Domain.BaseSignature CreateSignature()
    {
      DigitalSignatureSettings settings = this.CreateSignatureContext();
      GalnoRas.Signature.Domain.BaseSignature baseSignature1 = (GalnoRas.Signature.Domain.BaseSignature) null;
      // The preset Signature object is reused only when neither a certificate path nor a stream is
      // given. Because it is the same reference, the id and bounds set below change the object
      // stored in the Signature property.
      if (string.IsNullOrEmpty(this.CertificateFilePath) && this.CertificateStream == null)
        baseSignature1 = this.Signature;
      if (baseSignature1 == null)
      {
        // Only PDF signatures carry contact, location, reason and a page number. Other types carry
        // the XAdES choice instead.
        if (this.DocumentType == GalnoRas.Signature.Domain.DocumentType.Pdf)
        {
          GalnoRas.Signature.Domain.PdfDigitalSignature digitalSignature = new GalnoRas.Signature.Domain.PdfDigitalSignature()
          {
            Certificate = this.GetCertificate(),
            Comments = settings.GetComments(),
            SignTime = settings.GetSignTime(),
            IsValid = false,
            ContactInfo = settings.GetContact(),
            Location = settings.GetLocation(),
            Reason = settings.GetReason()
          };
          // Starts from PageNumber. GetMetaInfo later overwrites it with each page from
          // GetPageNumbers.
          digitalSignature.SetPageNumber(new int?(this.PageNumber));
          baseSignature1 = (GalnoRas.Signature.Domain.BaseSignature) digitalSignature;
        }
        else
        {
          GalnoRas.Signature.Domain.DigitalSignature digitalSignature = new GalnoRas.Signature.Domain.DigitalSignature()
          {
            Certificate = this.GetCertificate(),
            Comments = settings.GetComments(),
            SignTime = settings.GetSignTime(),
            IsValid = false
          };
          digitalSignature.SetXAdesType(this.XAdESType);
          baseSignature1 = (GalnoRas.Signature.Domain.BaseSignature) digitalSignature;
        }
      }
      // Each call assigns a new Guid string. A reused Signature object therefore gets a new id on
      // every call.
      baseSignature1.SetSignatureId(System.Guid.NewGuid().ToString());
      baseSignature1.Left = this.Left;
      baseSignature1.Top = this.Top;
      baseSignature1.Width = this.Width;
      baseSignature1.Height = this.Height;
      baseSignature1.IsSignature = true;
      baseSignature1.SetDeleted(false);
      return baseSignature1;
    }

    internal override System.Collections.Generic.List<GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo> GetMetaInfo(
      SignedDocumentProcessor a)
    {
      // Takes the base entries, or an empty list when the base returns null. The new entries are
      // collected separately in the second list so they can be numbered after the base ones.
      System.Collections.Generic.List<GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo> signatureMetaInfoList1 = base.GetMetaInfo(a) ?? new System.Collections.Generic.List<GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo>();
      System.Collections.Generic.List<GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo> signatureMetaInfoList2 = new System.Collections.Generic.List<GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo>();
      // Makes sure the signature list exists before the Adds below.
      this.SetSignatures(this.GetSignatures() ?? new System.Collections.Generic.List<GalnoRas.Signature.Domain.BaseSignature>());
      if (this.DocumentType == GalnoRas.Signature.Domain.DocumentType.Pdf)
      {
        // When the processor is not a SignableDocument, the PDF branch adds no signatures and no
        // meta info.
        SignableDocument document = a as SignableDocument;
        if (document != null)
        {
          // Yields one pass for each page chosen by GetPageNumbers from the document's page count.
          foreach (int pageNum in this.GetPageNumbers(document.PdfDocument().Pages.Count))
          {
            GalnoRas.Signature.Domain.BaseSignature createdSignature = this.CreateSignature();
            this.GetSignatures().Add(createdSignature);
            // Each page gets the same rectangle, because the call depends only on the document and
            // these options, not on pageNum.
            System.Drawing.Rectangle rectangle = PdfSigner2.GetSignatureRectangle(document, this);
            GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo signatureMetaInfo = createdSignature.CreateMetaInfo();
            // When CreateMetaInfo returns null, the signature stays in the list but keeps its
            // default page and bounds.
            if (signatureMetaInfo != null)
            {
              signatureMetaInfo.PageNumber = pageNum;
              signatureMetaInfo.Left = rectangle.Left;
              signatureMetaInfo.Top = rectangle.Top;
              signatureMetaInfo.Width = rectangle.Width;
              signatureMetaInfo.Height = rectangle.Height;
              signatureMetaInfoList2.Add(signatureMetaInfo);
              int? nullable = new int?(pageNum);
              createdSignature.SetPageNumber(nullable);
              createdSignature.ApplyBounds(rectangle);
              // A new settings context is built for each page. Only a PdfDigitalSignature gets its
              // Type from it.
              DigitalSignatureSettings settings = this.CreateSignatureContext();
              if (createdSignature is GalnoRas.Signature.Domain.PdfDigitalSignature digitalSignature1)
                digitalSignature1.Type = settings.GetSignatureType();
            }
          }
        }
      }
      else
      {
        // Outside PDF there is exactly one signature. Its meta info may be null; the loop below
        // skips null entries.
        GalnoRas.Signature.Domain.BaseSignature createdSignature = this.CreateSignature();
        this.GetSignatures().Add(createdSignature);
        GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo signatureMetaInfo = createdSignature.CreateMetaInfo();
        signatureMetaInfoList2.Add(signatureMetaInfo);
      }
      foreach (GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo signatureMetaInfo in signatureMetaInfoList2)
      {
        if (signatureMetaInfo != null)
        {
          // Numbers continue after the base entries. For example, with 2 base entries and 3 new
          // ones, the new entries get 3, 4 and 5, because Count grows with each Add.
          signatureMetaInfo.Number = signatureMetaInfoList1.Count + 1;
          signatureMetaInfoList1.Add(signatureMetaInfo);
        }
      }
      return signatureMetaInfoList1;
    }
  }
}
