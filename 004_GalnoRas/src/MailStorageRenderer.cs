using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Logging;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;

internal sealed class MailStorageRenderer
{
    private readonly IMailSource viewInfo;
    private readonly LoadOptions loadOptions;
    private readonly ILogger logger;
    private readonly static string htmlPageTemplate;
    private readonly static string ModalHtmlPageTemplate;
    private readonly static string HtmlMessageTemplate;
    private readonly static string SeparatorRow;
    private readonly static string WatermarkTemplate;
    private IndexRange currentFile;
    private List<Range2> requestedPages;

    readonly int level = 0;

    static MailStorageRenderer()
    {
        htmlPageTemplate = 
            "<!doctype html>" +
            "<html class='gdv-mail-storage-html' lang='en'>" +
                "<head>" +
                    "<meta charset = 'utf-8'>" +
                    "<meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'>" +
                    "<title></title>" +
                    "<style>{0}</style>" +
                    "{1}" +
                "</head>" +
                "<body class='gdv-mail-storage-body'>" +
                    "{2}" +
                   "<div class='gdv-mail-storage-left-panel'>" +
                        "{3}" +
                   "</div>" +
                "</body>" +
            "</html>";
        ModalHtmlPageTemplate =
            "<!doctype html>" +
            "<html class='gdv-mail-storage-html' lang='en'>" +
                "<head>" +
                    "<meta charset = 'utf-8'>" +
                    "<meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'>" +
                    "<title></title>" +
                    "<style>{0}</style>" +
                "</head>" +
                "<body class='gdv-mail-storage-body'>" +
                    "{1}" +
                    "<table class='gdv-mail-storage-content'>" +
                        "{2}" +
                    "</table>" +
                "</body>" +
            "</html>";
        HtmlMessageTemplate = "<tr>" +
                              "<td class='gdv-message'>" +
                              "<span class='gdv-mail-storage-message-to'>To: {0} </span>" +
                              "<br> " +
                              "<span class='gdv-mail-storage-subject'>Subject: {1} </span>" +
                              "<br>" +
                              "<span class='gdv-mail-storage-message-content'>Message: {2}</span>" +
                              "</td>" +
                              "</tr>";
        SeparatorRow = "<tr><td style='border-top: 1px solid lightgray;padding:10px'></td></tr>";
        WatermarkTemplate = "<div style=\"color:red;font-size:10pt;font-family:Arial;position:absolute;z-index:1;\">{0}</div>";
    }

    public MailStorageRenderer(IMailSource viewInfo, LoadOptions loadOptions, ILogger logger)
    {
        this.viewInfo = viewInfo;
        this.loadOptions = loadOptions;
        this.logger = logger;
    }

    private int CalculatePageSize(int pageSize)
    {
        if (pageSize == 0)
        {
            return 5;
        }

        if (pageSize < 5)
        {
            return pageSize;
        }

        return 5;
    }

    public int GetPageCount(IndexRange file)
    {
        this.EnsurePages(file);
        return this.requestedPages.Count;
    }

    public void EnsurePages(IndexRange file)
    {
        if (this.requestedPages == null || this.currentFile.IsDifferentFrom(file))
        {
            this.currentFile = file;
            this.requestedPages = this.BuildRequestPages(file);
        }
    }

    public void WriteHtml(Stream stream, IndexRange file)
    {
        string builtFile = this.BuildImage(file);
        byte[] data = TextFormats.CustomEncoding.GetBytes(builtFile);
        stream.Write(data, 0, data.Length);
        stream.Position = 0;
    }

    private string BuildImage(IndexRange file)
    {
        string watermark = BuildWatermarkHTML();
        StringBuilder htmlPage = new StringBuilder();
        htmlPage.Append(this.BuildImageHtmlPage(file, true));
        
        var indentPadding = new StringBuilder(MailStorageStrings.GetStyles());
        for (int i = 0; i <= this.level; i++)
        {
            indentPadding.AppendFormat(".level{0} {{padding-left: {1}px;}} ", i, (i * 10));
        }
        
        return string.Format(htmlPageTemplate, indentPadding, "", watermark, htmlPage);
    }
    
    public void SaveDocument(Stream stream, IndexRange file)
    {
        this.EnsurePages(file);
        string htmlPage = this.BuildHTMLPage(file);

        using (var memoryStream = new MemoryStream())
        {
            Document document = this.LoadHtml(htmlPage, memoryStream);
            SetPageMargins(document);
            ZenbeMex.SaveFormat saveFormat = this.Convert(file.ImageFormat());
            document.Save(stream, saveFormat);
        }
    }
    
    public void SaveAsImage(Stream stream, IndexRange file)
    {
        this.EnsurePages(file);
        string htmlPage = this.BuildHTMLPage(file);
        using (var memoryStream = new MemoryStream())
        {
            Document webDocument = this.LoadHtml(htmlPage, memoryStream);
            ImageSaveOptions options = new ImageSaveOptions(SaveFormat.Jpeg);
            options.JpegQuality = file.Kind();
            SetPageMargins(webDocument);
            webDocument.Save(stream, options);
        }
    }

    private Document LoadHtml(string htmlPage, MemoryStream memoryStream)
    {
        byte[] bytes = TextFormats.CustomEncoding.GetBytes(htmlPage);
        memoryStream.Write(bytes, 0, bytes.Length);
        memoryStream.Position = 0;

        ZenbeMex.Loading.LoadOptions loadOptions = new ZenbeMex.Loading.LoadOptions();
        loadOptions.LoadFormat = ZenbeMex.LoadFormat.Html;
        loadOptions.ResourceLoadingCallback = ResourceLoaderFactory2.Create(this.loadOptions, this.logger);
        
        Document htmlDocument = WordDocumentLoader.LoadDocumentSimple(memoryStream, loadOptions);
        return htmlDocument;
    }

    private string BuildImageHtmlPage(IndexRange file, bool readSyncFlag)
    {
        var html = new StringBuilder();
        var htmlFolders = this.BuildFoldersSection(file);
        html.Append(string.Format(
            "<div class='gdv-mail-storage-folder level{1}'>" +
            "<input type=radio class='gdv-mail-storage-input' id='r{0}' name='folders' {4}>{3}" +
            "<label class='gdv-mail-storage-label' for='r{0}'>&nbsp;&nbsp;&nbsp;{2}</label>" +
            "</div>", "0", 0, "All messages", htmlFolders, readSyncFlag ? "checked" : string.Empty));
        return html.ToString();
    }

    private string BuildHTMLPage(IndexRange file)
    {
        string htmlBody = string.Empty;
        string watermark = BuildWatermarkHTML();

        Range2 page = this.requestedPages[file.Start()];
        htmlBody += this.BuildHTMLTable(file, page.GetStart(), page.GetEnd());
        return string.Format(ModalHtmlPageTemplate, MailStorageStrings.GetStyles(), watermark, htmlBody);
    }

    public void SavePdf(Stream stream, IndexRange file)
    {
        this.EnsurePages(file);
        using (DraneZo.Document document = PdfViewHandler.CreateDocument())
        {
            foreach (int index in file.Range())
            {
                using (DraneZo.Document tmpDocument = this.BuildPdfPage(file, index - 1))
                {
                    document.Pages.Add(tmpDocument.Pages);
                }
            }
            document.Save(stream);
        }
    }

    private string BuildFoldersSection(IndexRange file)
    {
        var html = new StringBuilder("<section id='0'><table><tr><td><h1> All messages </h1><td><tr>");
        var messagesCount = file.HasText() ? this.Count(file.Label(), file.Title()) : this.Count(string.Empty, string.Empty);
        if (messagesCount > 0)
        {
            var result = file.HasText() ? this.Filter(file.Label(), file.Title()) : this.Filter(string.Empty, string.Empty);
            if (file.Priority != 0 && result.Count > file.Priority)
            {
                int fromIndex = result.Count - file.Priority;
                result.RemoveRange(file.Priority, fromIndex);
            }

            html.Append(this.BuildHTMLMessages(result));
        }
        else
        {
            html.Append(MailStorageStrings.GetEmptyFolderTemplate());
        }

        html.Append("</table></section>");
        return html.ToString();
    }

    private string BuildHTMLMessages(IList<Aspose.Email.MailMessage> result)
    {
        StringBuilder html = new StringBuilder();
        int number = 1;
        foreach (Aspose.Email.MailMessage msg in result)
        {
            string content = this.loadOptions.FileType == GalnoRas.Viewer.FileType.MBOX
                ? this.GetMessageBodyFromMboxMessage(msg)
                : this.GetBody(msg);
            html.Append(string.Format(HtmlMessageTemplate, ConvertList(msg.To), System.Net.WebUtility.HtmlEncode(msg.Subject), content));
            if (number != result.Count)
            {
                number++;
                html.Append(SeparatorRow);
            }
        }

        return html.ToString();
    }

    private string GetMessageBodyFromMboxMessage(Aspose.Email.MailMessage msg)
    {
        string htmlBody = null;
        var options = new Aspose.Email.HtmlSaveOptions {ResourceRenderingMode = Aspose.Email.ResourceRenderingMode.SaveToFile};
        using (MemoryStream stream = new MemoryStream())
        {
            msg.Save(stream, options);
            string html = Encoding.UTF8.GetString(stream.ToArray());
            htmlBody = html;
            return ExtractHtmlBody(htmlBody);
        }
    }
    
    private string ExtractHtmlBody(string html)
    {
        var bodyStart = html.IndexOf("<body", System.StringComparison.InvariantCultureIgnoreCase);
        html = html.Substring(bodyStart);
        var bodyTagEnd = html.IndexOf(">", System.StringComparison.InvariantCultureIgnoreCase);
        html = html.Substring(bodyTagEnd + 1);
        var bodyEnd = html.IndexOf("</body>", System.StringComparison.InvariantCultureIgnoreCase);
        html = html.Substring(0, bodyEnd);
        return html;
    }

    private string GetBody(Aspose.Email.MailMessage msg)
    {
        return msg.IsBodyHtml
            ? msg.HtmlBody
            : HtmlEncoder.Encode(msg.Body);
    }

    private static string ConvertList(Aspose.Email.MailAddressCollection list)
    {
        List<string> strList = new List<string>();
        foreach (Aspose.Email.MailAddress mail in list)
        {
            string email = string.Format("<a href='mailto:{0}'>{0}</a>", System.Net.WebUtility.HtmlEncode(mail.Address));
            strList.Add(string.Format("{0}{1}",
                string.IsNullOrEmpty(mail.DisplayName) ? string.Empty : System.Net.WebUtility.HtmlEncode(mail.DisplayName) + " ",
                string.IsNullOrEmpty(mail.DisplayName) ? email : "(" + email + ")"));
        }

        return string.Join(";", strList.ToArray());
    }

    private List<Aspose.Email.MailMessage> Filter(string subject, string from)
    {
        var enumerator = this.viewInfo.GetMessages().GetEnumerator();
        List<Aspose.Email.MailMessage> result = new List<Aspose.Email.MailMessage>();
        while (enumerator.MoveNext())
        {
            if (this.IsAcceptedMail(enumerator.Current, subject, from))
            {
                result.Add(enumerator.Current);
            }
        }

        return result;
    }

    private int Count(string subject, string from)
    {
        return this.Count(subject, from, System.Threading.CancellationToken.None);
    }
    
    private int Count(string subject, string from, System.Threading.CancellationToken token)
    {
        var enumerator = this.viewInfo.GetMessages().GetEnumerator();
        int count = 0;
        while (enumerator.MoveNext())
        {
            CancellationHelper.EnsureNotCancelled(token, this.logger);
            if (this.IsAcceptedMail(enumerator.Current, subject, from))
            {
                count++;
            }
        }

        return count;
    }

    public IEnumerable<Aspose.Email.MailMessage> GetAllMessages()
    {
        return this.viewInfo.GetMessages();
    }
    
    private List<Aspose.Email.MailMessage> Messages(int skip, int pageSize)
    {
        var enumerator = this.viewInfo.GetMessages().GetEnumerator();
        var messages = new List<Aspose.Email.MailMessage>();
        int counter = 0;
        while (enumerator.MoveNext() && messages.Count < pageSize)
        {
            if (counter >= skip)
            {
                messages.Add(enumerator.Current);
            }

            counter++;
        }

        return messages;
    }

    private string BuildHTMLTable(IndexRange file, int skip, int pageSize)
    {
        StringBuilder html = new StringBuilder();
        
        if (pageSize == 0)
        {
            pageSize = this.CalculatePageSize(pageSize);
        }

        List<Aspose.Email.MailMessage> messages;
        
        if (file.HasText())
        {
            var result = this.Filter(file.Label(), file.Title());
            var newResult = result.GetRange(skip, pageSize);
            messages = new List<Aspose.Email.MailMessage>();
            messages.AddRange(newResult);
        }
        else {
            messages = this.Messages(skip, pageSize);
        }
        
        var messageIndex = 1;
        foreach (Aspose.Email.MailMessage msg in messages)
        {
            string content = this.loadOptions.FileType == GalnoRas.Viewer.FileType.MBOX
                ? this.GetMessageBodyFromMboxMessage(msg)
                : this.GetBody(msg);
            string to = ConvertList(msg.To);
            if (to.Length > 100)
                to = to.Substring(0, 100) + "...";
            html.Append(string.Format(
                "<tr>" +
                    "<td class='gdv-message'>" +
                        " <span class='gdv-mail-storage-message-to'>To: {0} </span>" +
                        "<br> " +
                        "<span class='gdv-mail-storage-subject'>Subject: {1} </span>" +
                        "<br>" +
                        "<span class='gdv-mail-storage-message-content'> Message: {2}</span>" +
                    "</td>" +
                "</tr>", to, System.Net.WebUtility.HtmlEncode(msg.Subject), content));
            if (messageIndex != messages.Count)
            {
                messageIndex++;
                html.Append(SeparatorRow);
            }
        }

        return html.ToString();
    }

    private SaveFormat Convert(GalnoRas.Viewer.Drawing.Image2DFormat format)
    {
        if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Bmp))
            return SaveFormat.Bmp;
        else if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg))
            return SaveFormat.Jpeg;
        else
            return SaveFormat.Png;
    }

    private DraneZo.Document BuildPdfPage(IndexRange file, int index)
    {
        string htmlPage = string.Empty;
        if (this.requestedPages.Count > 0)
        {
            string htmlBody = string.Empty;
            string watermark = BuildWatermarkHTML();
            Range2 page = this.requestedPages[index];
            htmlBody += this.BuildHTMLTable(file, page.GetStart(), page.GetEnd());
            htmlPage = string.Format(ModalHtmlPageTemplate, MailStorageStrings.GetStyles(), watermark, htmlBody);
        }

        MemoryStream destStream = new MemoryStream();
        using (MemoryStream sourceStream = new MemoryStream())
        {
            byte[] bytes = TextFormats.CustomEncoding.GetBytes(htmlPage);
            sourceStream.Write(bytes, 0, bytes.Length);
            sourceStream.Position = 0;

            ZenbeMex.Loading.LoadOptions loadOptions = new ZenbeMex.Loading.LoadOptions();
            loadOptions.LoadFormat = ZenbeMex.LoadFormat.Html;
            loadOptions.ResourceLoadingCallback = new ResourceLoader3(this.loadOptions.ResourceLoadingTimeout,
                this.logger);
            
            Document document = WordDocumentLoader.LoadDocumentSimple(sourceStream, loadOptions);
            SetPageMargins(document);
            document.Save(destStream, ZenbeMex.SaveFormat.Pdf);
        }

        return PdfViewHandler.LoadDocumentNoPassword(destStream);
    }

    private static void SetPageMargins(Document document)
    {
        document.FirstSection.PageSetup.LeftMargin = 50;
        document.FirstSection.PageSetup.RightMargin = 50;
    }

    private List<Range2> BuildRequestPages(IndexRange value)
    {
        List<Range2> requestedPages = new List<Range2>();
        if (this.Count(value) > 0)
        {
            this.BuildRequestedPages(requestedPages, value);
        }

        return requestedPages;
    }

    private void BuildRequestedPages(List<Range2> requestedPages, IndexRange value)
    {
        if (requestedPages == null)
        {
            throw new System.ArgumentNullException("storagePages");
        }
        int pageSize = this.CalculatePageSize(value.Priority);
        int pageCount = this.Count(value);
        var tempCount = value.Priority > 0 && value.Priority < pageCount ? value.Priority : pageCount;
        int skip = 0;
        while (skip < tempCount)
        {
            if (skip + pageSize > tempCount)
            {
                int subPageSize = tempCount - skip;
                requestedPages.Add(new Range2(skip, subPageSize));
            }
            else
            {
                requestedPages.Add(new Range2(skip, pageSize));
            }

            skip += pageSize;
        }
    }

    private int Count(IndexRange file)
    {
        return this.Count(file, System.Threading.CancellationToken.None);
    }

    private int Count(IndexRange file, System.Threading.CancellationToken token)
    {
        if (file.HasText())
        {
            return this.Count(file.Label(), file.Title(), token);
        }
        else
        {
             return this.Count(string.Empty, string.Empty, token);
        }
    }
    
    private bool IsAcceptedMail(Aspose.Email.MailMessage message, string subject, string from)
    {
        bool accept = false;
        List<bool> acceptList = new List<bool>();
        if (!string.IsNullOrEmpty(subject))
        {
            var isSubject = message.Subject.Contains(subject) || message.Body.Contains(subject);
            acceptList.Add(isSubject);
        }

        if (!string.IsNullOrEmpty(from))
        {
            var isFrom = message.To.Contains(from) ||
                         message.From.OriginalAddressString.Contains(from);
            acceptList.Add(isFrom);
        }


        if (acceptList.Count == 0)
        {
            return true;
        }

        foreach (bool result in acceptList)
        {
            accept |= result;
        }

        return accept;
    }
    
    private static string BuildWatermarkHTML()
    {
        if (LicenseLoader2.HasBaseLicense())
            return string.Empty;

        return string.Format(WatermarkTemplate, LicenseLoader2.GetLicenseName());
    }

    internal int GetItemCount(IndexRange file, System.Threading.CancellationToken token)
    {
        return this.Count(file, token);
    }
}
