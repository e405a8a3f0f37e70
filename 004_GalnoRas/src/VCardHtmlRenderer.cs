/*
 * Renders the contacts of a VCF stream as business-card HTML and, through that HTML, as PDF
 * documents and PNG or JPEG images. The constructor loads every contact and groups their indexes
 * into pages: 16 per page when the view options are HTML options, and 4 otherwise. The grouping is
 * rebuilt when the options switch between HTML and non-HTML. RenderHtml is the path every output
 * shares: it formats each selected contact as a card and wraps the cards in one document with the
 * stylesheet and an optional license notice. Image and PDF output load that HTML through the PDF
 * handler, then rasterize or save it. After Dispose, rendering throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Aspose.Email.PersonalInfo.VCard;
using DraneZo;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using Page = GalnoRas.Viewer.Results.Page;

/// <summary>
/// Renderer implementation for multi-contact VCF
/// </summary>
internal sealed class VCardHtmlRenderer : IDisposable
{
    #region Private Fields

    /// <summary>
    /// Contacts in file order. Page groups refer to them by zero-based index.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<VCardContact> _contacts;
    /// <summary>
    /// One selection per output page, where list index = page number − 1. Each selection holds the
    /// zero-based indexes of the contacts shown on that page.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<PageSelection2> _pagesContents;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BaseViewOptions _viewOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ILogger _logger;

    /// <summary>
    /// Page shell with placeholders {0} stylesheet, {1} license notice and {2} concatenated cards.
    /// The CSS is passed as an argument and not embedded here, because its literal braces would
    /// break string.Format.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string wrapHtml = "<!doctype html><html lang='en'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title></title>" +
        "</head>" +
        "<style  type=\"text/css\">{0}" +
        "    </style>" +
        "<body style='font-family: Arial, Helvetica, sans-serif;'>{1}{2}</body>" +
        "</html>";
    /// <summary>
    /// One card, using placeholders {2} to {8}: name, organization, role, email, phone, photo
    /// markup and address.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string cardHtml = @"<div class='gdv-card'>" +
                                                "<table border='2' bordercolor='black' width='425' height='200' >" +
                                                "<tr width='425' height='200' >" +
                                                "<td>" +
                                                "<div class='gdv-side'>&nbsp; </div>" +
                                                "<div class='gdv-content'>" +
                                                " <div class='gdv-left-content'>" +
                                                "<p class = 'gdv-person-name' >{2}</p>" +
                                                "<p class = 'gdv-contact-items'>{3}</p>" +
                                                "<p class = 'gdv-contact-items'>{4}</p>" +
                                                "<p class = 'gdv-contact-items'>{5}</p>" +
                                                "<p class = 'gdv-contact-items'>{6}</p>" +
                                                " </div>" +
                                                "<div class='gdv-right-content'>{7}</div>" +
                                                "<div class='gdv-bottom-content'>" +
                                                "<p id= 'address'>{8}</p></div>" +
                                                "</td></tr></table></div>";
    /// <summary>
    /// Fixed 425×200 px card with a grey 60 px band on the left. Text sits in a 240 px left column,
    /// the photo in a 100×100 box at 240 px, and the address in a bottom strip at 101 px.
    /// Overflowing text is clipped.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string cardStyle = ".gdv-person-name" +
                                               "{font-weight:bold; margin-bottom:0px;}" +
                                               ".gdv-contact-items " +
                                                "{ margin-top:0px; margin-bottom:0px;}" +
                                                ".gdv-card " +
                                               "{width: 425px; height: 200px; position: relative; margin: 5px; display: inline-block; }" +
                                               ".gdv-card table {table-layout:fixed; border-collapse: collapse; border border-color: black;} " +
                                               " .gdv-card td,.gdv-card tr { padding:0; } " +
                                              ".gdv-side{ left: auto; width: 60px; height: 200px; background-color:#BDBFC1;} " +
                                               ".gdv-content {position: absolute; top:16px;  left: 76px; width: 340px; height: 200px; text-overflow: ellipsis; overflow: hidden;}" +
                                               ".gdv-left-content {position: absolute; width: 240px; height: 110px; text-overflow: ellipsis; overflow: hidden;}" +
                                               ".gdv-right-content {width: 100px; height: 100px; left:240px; position: absolute;}" +
                                               ".gdv-bottom-content {width: 340px; height: 90px; top:101px; position: absolute;}" +
                                               ".gdv-helper {display: inline-block; height: 100%; vertical-align: middle; } " +
                                               ".gdv-helper img {vertical-align: middle;}";

    /// <summary>
    /// Filled with the license name by GetNoLicenseText when no base license is present.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string noLicenseHtml = " < div style=\"color:red;font-size:10pt;font-family:Arial\">{0}</div>";
    #endregion

    #region Public Constructor
    public VCardHtmlRenderer(Stream stream, ILogger logger, BaseViewOptions viewOptions)
    {
        // Options must be set before CreatePagesContents runs, because the page size (16 or 4
        // contacts) depends on IsHtml.
        SetLogger(logger);
        SetViewOptions(viewOptions);
        if (stream == null)
            throw new ArgumentNullException("stream");

        SetContacts(stream);
        // Pages are grouped eagerly, so GetPageCount and RenderHtml can index _pagesContents right
        // after construction.
        CreatePagesContents(CancellationToken.None);
    }
    #endregion


    #region Private Methods

    /// <summary>
    /// Decides the page grouping: only HtmlViewOptions get 16 contacts per page.
    /// </summary>
    private bool IsHtml()
    {
        return GetViewOptions() is HtmlViewOptions;
    }

    /// <summary>
    /// Gets the view options.
    /// </summary>
    /// <returns>Returns the Options.</returns>
    private BaseViewOptions GetViewOptions()
    {
        return _viewOptions;
    }
    /// <summary>
    /// Sets the view options.
    /// </summary>
    /// <param name="value">The options.</param>
    private void SetViewOptions(BaseViewOptions value)
    {
        _viewOptions = value;
    }
    /// <summary>
    /// Gets the logger.
    /// </summary>
    /// <returns>Returns the Logger.</returns>
    protected ILogger GetLogger()
    {
        return _logger;
    }
    /// <summary>
    /// Sets the logger.
    /// </summary>
    /// <param name="value">value</param>
    private void SetLogger(ILogger value)
    {
        _logger = value;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Updates the options.
    /// </summary>
    /// <param name="viewOptions">The options.</param>
    public void UpdateViewOptions(BaseViewOptions viewOptions)
    {
        // Only a switch between HTML and non-HTML options changes contacts per page, so other
        // option changes keep the current grouping.
        var prevHtml = IsHtml();
        SetViewOptions(viewOptions);

        if (IsHtml() != prevHtml)
            CreatePagesContents(CancellationToken.None);// re-create pages contents if another type of view
    }

    /// <summary>
    /// Gets the pages list.
    /// </summary>
    /// <param name="ct">The cancellation token.</param>
    /// <returns></returns>
    internal List<Page> GetPages(CancellationToken ct)
    {
        var pages = new List<Page>();

        // Checked once before grouping and again for each page below, because each page size
        // requires a full render.
        CancellationHelper.ThrowIfCancellationRequested(ct, GetLogger());
        if (_pagesContents == null)
            CreatePagesContents(ct);
        // Page numbers are 1-based, matching what RenderHtml and GetPageSize expect.
        var c = 1;
        foreach (var renderItem in _pagesContents)
        {
            CancellationHelper.ThrowIfCancellationRequested(ct, GetLogger());
            // The size is measured by rendering the page to PNG and reading the image's
            // dimensions. Every page is therefore fully rasterized once here.
            var pageSize = GetPageSize(c);
            pages.Add(new Page(c, true, Convert.ToInt32(pageSize.First()), Convert.ToInt32(pageSize.Second())));

            c++;
        }
        return pages;
    }

    private void CreatePagesContents(CancellationToken ct)
    {
        PageSelection2 pageContents;
        Int32 contentsNum = 1;

        // The list is cleared and reused when present, so a regrouping replaces all earlier pages.
        if (_pagesContents != null)
            _pagesContents.Clear();
        else
            _pagesContents = new List<PageSelection2>();

        Int32 numContactsInOnePage = IsHtml() ? 4 * 4 : 4; // 4 x 4 per page for html and 4 otherwise

        pageContents = new PageSelection2();
        // Counts contacts not yet placed on a full page, to decide whether a partial last page
        // remains.
        Int32 numOfContentsLeft = _contacts.Count;
        for (int i = 0; i < _contacts.Count; i++)
        {
            pageContents.SetPageNumber(contentsNum);
            pageContents.GetPages().Add(i);
            CancellationHelper.ThrowIfCancellationRequested(ct, GetLogger());

            // Example with 10 contacts and 4 per page: full pages {0–3} and {4–7} are added here,
            // leaving 10−4−4 = 2 contacts.
            if (pageContents.GetPages().Count == numContactsInOnePage)
            {
                _pagesContents.Add(pageContents);
                numOfContentsLeft -= numContactsInOnePage;
                pageContents = new PageSelection2();
            }
        }
        // Adds the partial last page, {8,9} in the example. With an exact multiple or no contacts
        // the count is 0, so no empty page is added, and zero contacts give zero pages.
        if (numOfContentsLeft > 0)
            _pagesContents.Add(pageContents);
    }
    /// <summary>
    /// Sets the contacts.
    /// </summary>
    /// <param name="stream">The VCF input stream.</param>
    private void SetContacts(Stream stream)
    {
        this._contacts = new List<VCardContact>();
        // A multi-contact file replaces the empty list with the loaded list. A single contact is
        // added only if Load returns non-null, so an empty list is possible.
        if (VCardContact.IsMultiContacts(stream))
            this._contacts = VCardContact.LoadAsMultiple(stream, TextFormats.DefaultEncoding);
        else
        {
            var contact = VCardContact.Load(stream, TextFormats.DefaultEncoding);
            if (contact != null)
                this._contacts.Add(contact);
        }
    }

    /// <summary>
    /// Returns the count of the pages in the document.
    /// </summary>
    /// <returns>Returns the Page Count.</returns>
    public int GetPageCount()
    {
        // HTML options with this flag put all contacts on one combined page, matching WriteHtml,
        // which then renders every contact.
        if (IsHtml() && GetViewOptions().GetCustomFlagFour())
            return 1;

        if (_pagesContents == null)
            CreatePagesContents(CancellationToken.None);

        return _pagesContents.Count;
    }

    /// <summary>
    /// Writes the HTML of a specified page based on its page number.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="pageNumber"></param>
    public void WriteHtml(Stream stream, int pageNumber)
    {
        var pgNums = new int[] { pageNumber };
        // An empty page array makes RenderHtml render all contacts in file order, ignoring
        // pageNumber.
        if (GetViewOptions().GetCustomFlagFour())
            pgNums = new int[0];
        var html = RenderHtml(pgNums);
        // Encoded with TextFormats.DefaultEncoding here, while image and PDF paths write the HTML
        // as UTF-8.
        var htmlData = TextFormats.DefaultEncoding.GetBytes(html);
        stream.Write(htmlData, 0, htmlData.Length);
        // Rewound so the caller can read the HTML from the start. The stream must therefore be
        // seekable.
        stream.Position = 0;
    }

    public Pair7<int> GetPageSize(int pageNumber)
    {
        using (MemoryStream imageStream = new MemoryStream())
        {
            RenderPageImage(imageStream, Image2DFormat.Png, pageNumber);
            imageStream.Position = 0;
            // The PNG is rendered into memory only to read its width and height. The pair is
            // (width, height).
            FrameSize size = ImageInfoReader.ReadSize(imageStream);
            return new Pair7<int>(size.GetWidth(), size.GetHeight());
        }
    }


    public void RenderPageImage(Stream stream, Image2DFormat imageFormat, int pageNumber)
    {
        // Only the first PDF page is rasterized, since DraneZo page collections are 1-based.
        // The device takes that page's width and height, so the image matches the laid-out size.
        var pgNums = new int[] { pageNumber };
        // pageNumber is 1-based and must be within the grouped pages, or the index into
        // _pagesContents in RenderHtml fails.
        string html = RenderHtml(pgNums);
        MemoryStream pdfStream = new MemoryStream();
        try
        {
            Utf8Writer.WriteUtf8(html, pdfStream);
            // Rewound after writing so the HTML loader reads the document from its start.
            pdfStream.Position = 0;

            // Load HTML file
            using (Document pdfDocument = PdfViewHandler.LoadHtml(pdfStream))
            {
                // JPEG uses low-quality interpolation, while PNG below uses high-quality
                // interpolation. Otherwise both devices share the same settings and the page size.
                if (imageFormat == Image2DFormat.Jpeg)
                {
                    // Create JPEG device
                    var jpgDevice = new DraneZo.Devices.JpegDevice(
                        Convert.ToInt32(pdfDocument.Pages[1].PageInfo.Width),
                        Convert.ToInt32(pdfDocument.Pages[1].PageInfo.Height))
                    {
                        RenderingOptions =
                    {
                        InterpolationHighQuality = false,
                        UseNewImagingEngine = true,
                        BarcodeOptimization = true
                    }
                    };

                    // Specify JPEG image where PDF document will be converted
                    jpgDevice.Process(pdfDocument.Pages[1], stream);
                }
                else
                {
                    // Create PNG device
                    var pngDevice = new DraneZo.Devices.PngDevice(
                        Convert.ToInt32(pdfDocument.Pages[1].PageInfo.Width),
                        Convert.ToInt32(pdfDocument.Pages[1].PageInfo.Height))
                    {

                        RenderingOptions =
                    {
                        InterpolationHighQuality = true,
                        UseNewImagingEngine = true,
                        BarcodeOptimization = true
                    }
                    };

                    // Specify PNG image where PDF document will be converted
                    pngDevice.Process(pdfDocument.Pages[1], stream);
                }
            }
        }
        finally
        {
            // The intermediate HTML stream is released whether loading or rendering succeeds or
            // throws.
            pdfStream.Dispose();
        }
    }

    /// <summary>
    /// Renders the specified page to jpeg.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="quality">The quality Jpeg.</param>
    /// <param name="pageNumber">The page number.</param>
    public void RenderPageJpeg(Stream stream, int quality, int pageNumber)
    {
        // Unlike RenderPageImage, the JPEG here uses a 300 dpi resolution and the caller's quality
        // value.
        var pgNums = new int[] { pageNumber };
        var html = RenderHtml(pgNums);
        var pdfStream = new MemoryStream();
        try
        {
            Utf8Writer.WriteUtf8(html, pdfStream);
            pdfStream.Position = 0;

            // Load HTML file
            using (Document pdfDocument = PdfViewHandler.LoadHtml(pdfStream))
            {
                // Create JPEG device
                var jpgDevice = new DraneZo.Devices.JpegDevice(
                    Convert.ToInt32(pdfDocument.Pages[1].PageInfo.Width),
                    Convert.ToInt32(pdfDocument.Pages[1].PageInfo.Height),
                    new DraneZo.Devices.Resolution(300),
                    quality)
                {

                    RenderingOptions =
                    {
                        InterpolationHighQuality = true,
                        UseNewImagingEngine = true,
                        BarcodeOptimization = true
                    }
                };

                // Specify JPEG image where PDF document will be converted
                jpgDevice.Process(pdfDocument.Pages[1], stream);
            }
        }
        finally
        {
            pdfStream.Dispose();
        }
    }

    /// <summary>
    /// Saves the specified HTML data by pageNumbers.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="pageNumbers">Array of page numbers.</param>
    public void WritePages(Stream stream, int[] pageNumbers)
    {
        // All listed pages go into one HTML document, so they come out as one PDF. An empty array
        // renders every contact.
        var html = RenderHtml(pageNumbers);
        var pdfStream = new System.IO.MemoryStream();
        try
        {
            Utf8Writer.WriteUtf8(html, pdfStream);
            pdfStream.Position = 0;

            // Load HTML file
            using (Document pdfDocument = PdfViewHandler.LoadHtml(pdfStream))
            {
                // Saves the loaded document as-is to the caller's stream, which makes this the PDF
                // output path.
                pdfDocument.Save(stream);
            }
        }
        finally
        {
            pdfStream.Dispose();
        }
    }
    #endregion
    #region Private Supporting Methods

    private string RenderContact(VCardContact contact)
    {
        if (_contacts == null)
            throw new InvalidOperationException("The _contact filed should be initialized prior to generating output content!");


        // The notice and style are passed to the card template as well, but the template only
        // fills {2} to {8}. RenderHtml emits them once per document.
        var header = GetNoLicenseText();
        //Card style
        var styleText = cardStyle;
        //Contact person name
        var nametxt = WebUtility.HtmlEncode(GetNameText(contact));
        //Contact Organization name
        var organtxt = WebUtility.HtmlEncode(GetOrganizationText(contact));
        //Contact Role
        var roletxt = WebUtility.HtmlEncode(GetRoleText(contact));
        //Contact email
        var emailtxt = WebUtility.HtmlEncode(GetEmailtxt(contact));
        //Contact phone number
        var phonetxt = WebUtility.HtmlEncode(GetphoneNumberText(contact));
        //Contact Address
        var addresstxt = WebUtility.HtmlEncode(GetAddressText(contact));
        //Contact Photo
        var logo = GetPhotoString(contact);

        return string.Format(cardHtml, styleText, header, nametxt, organtxt, roletxt, emailtxt, phonetxt, logo, addresstxt);
    }


    private string RenderHtml(int[] pageNumbers)
    {
        // _contacts is null only after ReleaseResources, so every render after Dispose throws
        // here.
        if (_contacts == null)
            throw new InvalidOperationException("The _contact filed should be initialized prior to generating output content!");


        StringBuilder content;
        var noLicensetxt = GetNoLicenseText();
        content = new StringBuilder();
        // An empty array means every contact, in file order, on one combined page.
        if (pageNumbers.Length == 0)
        {
            foreach (VCardContact ct in _contacts)//multi pages combined
            {
                var contactHtml = RenderContact(ct);
                content.Append(contactHtml);
            }
        }
        else//single pages 
        {
            foreach (int pgn in pageNumbers)
            {
                // Page numbers are 1-based: page 2 reads _pagesContents[1], which lists contact
                // indexes such as 4 to 7 in non-HTML mode.
                foreach (int contactIndex in _pagesContents[pgn - 1].GetPages())
                {
                    VCardContact ct = _contacts[contactIndex];
                    var contactHtml = RenderContact(ct);
                    content.Append(contactHtml);
                }
            }
        }

        return string.Format(wrapHtml, cardStyle, noLicensetxt, content.ToString());
    }

    private string GetNoLicenseText()
    {
        // Returns an empty string when a base license is loaded, so the notice slot in wrapHtml
        // stays blank.
        if (LicenseLoader2.HasBaseLicense())
            return string.Empty;
        else
            return string.Format(noLicenseHtml, LicenseLoader2.GetLicenseName());
    }

    private string GetAddressText(VCardContact contact)
    {
        VCardDeliveryAddress dv = null;
        string addrTxt;
        bool encountedHome = false;
        // The first Work address wins and stops the search. Otherwise the first Home address is
        // used, and failing that the first address of any type. For example, [Postal, Home] picks
        // Home, and [Postal, Other] picks Postal.
        foreach (VCardDeliveryAddress dvt in contact.DeliveryAddresses)
        {
            if (dvt.AddressType == VCardDeliveryAddressType.Work)
            {
                dv = dvt;
                break;
            }
            else if (!encountedHome && dvt.AddressType == VCardDeliveryAddressType.Home)
            {
                dv = dvt;
                encountedHome = true;
            }
            else if (dv == null)
                dv = dvt;
        }

        // No delivery addresses at all yields an empty address line.
        if (dv == null)
            return string.Empty;

        // Non-empty parts are joined in the order street, locality, region, country, postal code,
        // each followed by a comma. The trailing comma is then trimmed, so a street and postal
        // code alone give "street,code".
        addrTxt = string.Empty;
        if (!string.IsNullOrEmpty(dv.Street))
            addrTxt += string.Format("{0},", dv.Street);
        if (!string.IsNullOrEmpty(dv.Locality))
            addrTxt += string.Format("{0},", dv.Locality);
        if (!string.IsNullOrEmpty(dv.Region))
            addrTxt += string.Format("{0},", dv.Region);
        if (!string.IsNullOrEmpty(dv.CountryName))
            addrTxt += string.Format("{0},", dv.CountryName);
        if (!string.IsNullOrEmpty(dv.PostalCode))
            addrTxt += string.Format("{0},", dv.PostalCode);

        return addrTxt.TrimEnd(',');
    }
    private string GetphoneNumberText(VCardContact contact)
    {
        string phonetxt = string.Empty;
        bool encountedHome = false;
        // Uses the same choice as addresses: the first Work number ends the search, otherwise the
        // first Home number, else the first number of any other type. A later number can still
        // fill the slot while the chosen text is empty.
        foreach (VCardTelephoneNumber phone in contact.TelephoneNumbers)
        {
            if (phone.TelephoneType == VCardTelephoneType.Work)
            {
                phonetxt = phone.TelephoneNumber;
                break;
            }
            else if (!encountedHome && phone.TelephoneType == VCardTelephoneType.Home)
            {
                phonetxt = phone.TelephoneNumber;
                encountedHome = true;
            }
            else if (string.IsNullOrEmpty(phonetxt))
                phonetxt = phone.TelephoneNumber;

        }
        return phonetxt;
    }
    private string GetEmailtxt(VCardContact contact)
    {
        string emailtxt = string.Empty;
        bool encountedHome = false;

        // Chooses an email the same way as phone numbers: Work first, then the first Home, else
        // the first other non-empty candidate.
        foreach (VCardEmail email in contact.Emails)
        {
            if (email.EmailType == VCardEmailType.Work)
            {
                emailtxt = email.EmailAddress;
                break;
            }
            else if (!encountedHome && email.EmailType == VCardEmailType.Home)
            {
                emailtxt = email.EmailAddress;
                encountedHome = true;
            }
            else if (string.IsNullOrEmpty(emailtxt))
                emailtxt = email.EmailAddress;
        }
        return emailtxt;
    }

    /// <summary>
    /// A missing organization block gives empty text, so the card still formats.
    /// </summary>
    private string GetOrganizationText(VCardContact contact)
    {
        if (contact.Organization == null)
            return string.Empty;

        return contact.Organization.Organization;
    }

    private string GetNameText(VCardContact contact)
    {
        // No identification or full name gives an empty name line.
        if (contact.IdentificationInfo == null || contact.IdentificationInfo.FullName == null)
            return string.Empty;

        // Prefix, given and family name are joined by single spaces. string.Format prints null
        // parts as empty, so missing parts leave extra spaces.
        string nametxt = string.Format("{0} {1} {2}",
                contact.IdentificationInfo.FullName.HonorificPrefixes,
                contact.IdentificationInfo.FullName.GivenName,
                contact.IdentificationInfo.FullName.FamilyName);
        return nametxt;
    }

    /// <summary>
    /// The role comes from the organization block's title. With no organization block, the role is
    /// empty.
    /// </summary>
    private string GetRoleText(VCardContact contact)
    {
        if (contact.Organization == null)
            return string.Empty;

        return contact.Organization.Title;
    }

    private string GetPhotoString(VCardContact contact)
    {
        string imgType = default(string);
        // Only photos embedded in the card are shown. Photos stored elsewhere, and any type other
        // than BMP, GIF or JPEG, give no image.
        if (contact.IdentificationInfo != null && contact.IdentificationInfo.Photo != null && contact.IdentificationInfo.Photo.ValueLocation == VCardValueLocation.Inline)
        {
            if (contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Bmp || contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Gif || contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Jpeg)
            {
                // JPEG is the default MIME type and is overridden for GIF and BMP, so it matches
                // the embedded bytes in the data URI.
                imgType = "image/jpeg";
                if (contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Gif)
                    imgType = "image/gif";
                else if (contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Bmp)
                    imgType = "image/bmp";

                // The image dimensions are read from the photo bytes so the picture can be scaled
                // to fit the 100 px photo box.
                FrameSize photoDims = ImageInfoReader.ReadSize(new MemoryStream(contact.IdentificationInfo.Photo.Data));
                string sizestr;
                float ratio, width;
                if (photoDims.GetWidth() > photoDims.GetHeight())
                {
                    // A landscape image keeps width 100 and gets height = h / (w / 100). For
                    // 400×200, that gives 200 / 4 = 50.
                    ratio = (photoDims.GetHeight() / (photoDims.GetWidth() / 100f));
                    sizestr = string.Format("width='100px' height='{0}'", (int)ratio);
                }
                else
                {
                    // Portrait or square images keep height 100 and get width = w / (h / 100). For
                    // 150×300, that gives 150 / 3 = 50, and a square gives 100.
                    width = (photoDims.GetWidth() / (photoDims.GetHeight() / 100f));
                    sizestr = string.Format("width='{0}' height='100px'", (int)width);
                }
                // The helper span together with vertical-align from cardStyle centres the image
                // vertically in its box.
                var phototxt = string.Format(@"<span class='gdv-helper'></span><img src='data:{0};base64,{1}' {2}/>", imgType,
                ImageDataUris.BytesToBase64(contact.IdentificationInfo.Photo.Data), sizestr);
                return phototxt;
            }
        }
        return string.Empty;
    }
    #endregion

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    protected void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            // The trace is written only on explicit disposal. The logger must be non-null at that
            // point.
            GetLogger().Trace("Releasing resources.");
        }
        // Set large fields to null.
        if (_contacts != null && _contacts.Count > 0)
            _contacts.Clear();
        // The lists are cleared and dropped to release the contact data. This also makes later
        // RenderHtml and RenderContact calls throw.
        _contacts = null;

        if (_pagesContents != null)
            _pagesContents.Clear();
        _pagesContents = null;
    }

}
