/*
 * Represents one entry in a matter's document list and loads those entries from the database.
 * GetDocumentList first checks the matter through IManageHandler and fetches its IMDocs list. It
 * then sends matter, paging, search, folder, action and type filters as one XML parameter to
 * ky_NETSPGetDocumentsIM2. If that call throws or returns null, it runs ky_NETSPGetDocumentsIM
 * with inline values, sorts by DiaryDate and applies the search and type filters on the client
 * instead. Each row becomes a new item whose flag setters pick the attachment, folder and shared
 * icons, and whose file type yields a type name that DisplayType turns into an icon; the icons are
 * static, loaded lazily through ResCode and shared by every item. CreateCopyList puts selected
 * items on the clipboard as XML, and both LogAccess overloads write an access entry for the
 * logged-on handler.
 */
using GalvoNix;

using KHCommonControls;

using KHWPFMatSearch;

using PhoenixBS.KeyhouseIntegration;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using OleDb = System.Data.OleDb;

namespace DaldaNo
{
    /// <summary>
    /// Each instance holds one document row. Every "Y"/"N" string flag is paired with an image
    /// field, and only the flag's setter writes that image, so the two cannot drift apart.
    /// </summary>
    public class DSDocumentListItem
    {
        /// <summary>
        /// Starts every flag at "N" with no image, so a row that never sets a flag shows no badge.
        /// DTSearchMatch starts as an empty string rather than null.
        /// </summary>
        public DSDocumentListItem()
        {
            moAttIcon = null;
            msHasAttachment = "N";
            msIsInDocFolder = "N";
            moInDocFolderImage = null;
            msIsShared = "N";
            moIsSharedImage = null;
            DTSearchMatch = "";
        }

        // The shared image takes precedence over the in doc folder image.
        public BitmapImage InDocFolderImage
        {
            get
            {
                // Both images are written only by the IsShared and InDocFolder setters. So a
                // shared "Y" wins whatever InDocFolder holds, and when both flags are "N" the
                // result is null.
                if (moIsSharedImage != null) return moIsSharedImage;
                return moInDocFolderImage;
            }
        }

        /// <summary>
        /// The setter reduces any input to "Y" or "N". Only a single y or Y counts as yes; null,
        /// empty, "Yes" or "1" all become "N" and clear the image.
        /// </summary>
        public string InDocFolder
        {
            get
            {
                return msIsInDocFolder;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    msIsInDocFolder = "N";
                    moInDocFolderImage = null;
                }
                else
                {
                    // Upper-casing before the ordinal compare lets "y" and "Y" both match.
                    if (string.CompareOrdinal(value.ToUpper(), "Y") == 0)
                    {
                        msIsInDocFolder = "Y";
                        // This is the static shared bitmap, so every in-folder item points at the
                        // same loaded image.
                        moInDocFolderImage = IsInDocFolderImage;
                    }
                    else
                    {
                        msIsInDocFolder = "N";
                        moInDocFolderImage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same normalisation as InDocFolder. A "Y" here also takes over the image that
        /// InDocFolderImage returns.
        /// </summary>
        public string IsShared
        {
            get
            {
                return msIsShared;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    msIsShared = "N";
                    moIsSharedImage = null;
                }
                else
                {
                    if (string.CompareOrdinal(value.ToUpper(), "Y") == 0)
                    {
                        msIsShared = "Y";
                        moIsSharedImage = SharedImage;
                    }
                    else
                    {
                        msIsShared = "N";
                        moIsSharedImage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only. The icon changes only through the HasAttachment setter.
        /// </summary>
        public BitmapImage AttachmentIcon
        {
            get
            {
                return moAttIcon;
            }
        }

        /// <summary>
        /// GetDocumentList feeds this the Attachments column as text. Null, empty and any text
        /// other than a single y or Y give "N" and no icon.
        /// </summary>
        public string HasAttachment
        {
            get
            {
                return msHasAttachment;
            }
            set
            {
                if (value == null)
                {
                    msHasAttachment = "N";
                    moAttIcon = null;
                }
                else
                {                  
                    if (string.IsNullOrEmpty(value))
                    {
                        msHasAttachment = "N";
                        moAttIcon = null;
                    }
                    else
                    {
                        if (string.CompareOrdinal(value.ToUpper(), "Y") == 0)
                        {
                            msHasAttachment = "Y";
                            moAttIcon = Attachment;
                        }
                        else
                        {
                            msHasAttachment = "N";
                            moAttIcon = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set from GetDocumentTypeFromFileType by the list loader, and read by DisplayType to
        /// choose an icon.
        /// </summary>
        private string msDocumentType;
        /// <summary>
        /// Caches the icon that DisplayType chose. Nothing clears it, so changing DocumentType
        /// after the first DisplayType read leaves the old icon in place.
        /// </summary>
        private BitmapImage moDocumentIcon;
        private BitmapImage moAttIcon;
        /// <summary>
        /// Null until DocumentVersions is first read, then holds the loaded history.
        /// </summary>
        private List<DSDocumentVersioningItem> moDocumentVersions;
        private string msHasAttachment;  // A Y or an N
        private string msIsInDocFolder;
        private BitmapImage moInDocFolderImage;
        private string msIsShared;
        private BitmapImage moIsSharedImage;

        /// <summary>
        /// Loads on the first read by passing this item to
        /// DSDocumentVersioningItem.GetDocumentHistory, then reuses that list. Assigning null makes
        /// the next read load it again.
        /// </summary>
        public List<DSDocumentVersioningItem> DocumentVersions
        {
            get
            {
                if (moDocumentVersions != null) return moDocumentVersions;
                moDocumentVersions = DSDocumentVersioningItem.GetDocumentHistory(this);
                return moDocumentVersions;
            }
            set
            {
                moDocumentVersions = value;
            }
        }

        /// <summary>
        /// The getter writes "Unknown" back into the field when it is null or empty. After that,
        /// DisplayType reaches its default case, which gives the same UnknownIcon as the empty
        /// check.
        /// </summary>
        public string DocumentType
        {
            get
            {
                if (string.IsNullOrEmpty(msDocumentType))
                    msDocumentType = "Unknown";

                return msDocumentType;
            }
            set
            {
                msDocumentType = value;
            }
        }

        /// <summary>
        /// Chosen once per item and then served from moDocumentIcon. The case labels must match the
        /// strings GetDocumentTypeFromFileType returns. For example, file type "xlsx" maps to
        /// "Spreadsheet" and shows ExcelIcon, while "Attachments" has no case here and shows
        /// UnknownIcon.
        /// </summary>
        public BitmapImage DisplayType
        {
            get
            {
                // Return an image for the grid based on the type
                if (moDocumentIcon != null) return moDocumentIcon;

                if (string.IsNullOrEmpty(msDocumentType))
                {
                    moDocumentIcon = UnknownIcon;
                    return moDocumentIcon;
                }

                // The switch is case-sensitive, so "document" in lower case would fall to the
                // default.
                switch (msDocumentType)
                {
                    case "Image":
                        moDocumentIcon = ImageIcon;
                        break;
                    case "Multimedia":
                        moDocumentIcon = MovieIcon;
                        break;
                    case "Audio":
                        moDocumentIcon = AudioIcon;
                        break;
                    case "Web Page":
                        moDocumentIcon = WebPageIcon;
                        break;
                    case "Spreadsheet":
                        moDocumentIcon = ExcelIcon;
                        break;
                    case "E-Mail":
                        moDocumentIcon = MailIcon;
                        break;
                    case "PDF":
                        moDocumentIcon = PDFIcon;
                        break;
                    case "Presentation":
                        moDocumentIcon = PowerpointIcon;
                        break;
                    case "Document":
                        moDocumentIcon = WordIcon;
                        break;
                    case "XPS Document":
                        moDocumentIcon = XPSIcon;
                        break;
                    default:
                        moDocumentIcon = UnknownIcon;
                        break;
                }

                return moDocumentIcon;

            }
        }


        // DocumentName
        private string _DocumentName;
        /// <summary>
        /// GetDocumentList sets this to the Document column value, the same text as RowDocument.
        /// </summary>
        public string DocumentName
        {
            get
            {
                return _DocumentName;
            }
            set
            {
                _DocumentName = value;
            }
        }

        // DiaryDate
        private DateTime _DiaryDate;
        /// <summary>
        /// Holds only the date part at midnight, because the loader moves the time into DiaryTime.
        /// Stays at DateTime.MinValue when the column cannot be converted.
        /// </summary>
        public DateTime DiaryDate
        {
            get
            {
                return _DiaryDate;
            }
            set
            {
                _DiaryDate = value;
            }
        }

        // DocumentDate
        private DateTime _DocumentDate;
        /// <summary>
        /// Date only, like DiaryDate; the time goes to DocumentTime, and the value stays
        /// DateTime.MinValue when conversion fails.
        /// </summary>
        public DateTime DocumentDate
        {
            get
            {
                return _DocumentDate;
            }
            set
            {
                _DocumentDate = value;
            }
        }

        // DocumentClass
        private string _DocumentClass;
        public string DocumentClass
        {
            get
            {
                return _DocumentClass;
            }
            set
            {
                _DocumentClass = value;
            }
        }

        // Source
        private string _Source;
        public string Source
        {
            get
            {
                return _Source;
            }
            set
            {
                _Source = value;
            }
        }

        // EmailFrom
        private string _EmailFrom;
        public string EmailFrom
        {
            get
            {
                return _EmailFrom;
            }
            set
            {
                _EmailFrom = value;
            }
        }

        // EmailTo
        private string _EmailTo;
        public string EmailTo
        {
            get
            {
                return _EmailTo;
            }
            set
            {
                _EmailTo = value;
            }
        }

        // Subject
        private string _Subject;
        public string Subject
        {
            get
            {
                return _Subject;
            }
            set
            {
                _Subject = value;
            }
        }

        // DTSearchMatch
        private string _DTSearchMatch;
        /// <summary>
        /// Starts empty from the constructor.
        /// </summary>
        public string DTSearchMatch
        {
            get
            {
                return _DTSearchMatch;
            }
            set
            {
                _DTSearchMatch = value;
            }
        }

        // RowDocClass
        private string _RowDocClass;
        public string RowDocClass
        {
            get
            {
                return _RowDocClass;
            }
            set
            {
                _RowDocClass = value;
            }
        }

        // RowIMDocID;
        private string _RowIMDocID;
        /// <summary>
        /// Taken from the IMDocID column as text. CreateCopyList writes it into the imdocid
        /// attribute.
        /// </summary>
        public string RowIMDocID
        {
            get
            {
                return _RowIMDocID;
            }
            set
            {
                _RowIMDocID  = value;
            }
        }

        // TrackReference
        private int _TrackReference;
        /// <summary>
        /// Zero when the column is DBNull. GetDocumentList compares it with the selected track
        /// reference, and LogAccess sends it to the access log.
        /// </summary>
        public int TrackReference
        {
            get
            {
                return _TrackReference;
            }
            set
            {
                _TrackReference = value;
            }
        }

        // FilePath
        private string _FilePath;
        /// <summary>
        /// Copied into the filepath attribute by CreateCopyList.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
            }
        }

        // RowFileType
        private string _RowFileType;
        /// <summary>
        /// Raw TYPE column text, which is the input to GetDocumentTypeFromFileType.
        /// </summary>
        public string RowFileType
        {
            get
            {
                return _RowFileType;
            }
            set
            {
                _RowFileType = value;
            }
        }

        // RowSubject
        private string _RowSubject;
        /// <summary>
        /// When this is null or empty, SetSubject builds Subject from RowShortText instead.
        /// </summary>
        public string RowSubject
        {
            get
            {
                return _RowSubject;
            }
            set
            {
                _RowSubject = value;
            }
        }

        // RowDocument
        private string _RowDocument;
        public string RowDocument
        {
            get
            {
                return _RowDocument;
            }
            set
            {
                _RowDocument = value;
            }
        }

        // ShortText
        private string _RowShortText;
        public string RowShortText
        {
            get
            {
                return _RowShortText;
            }
            set
            {
                _RowShortText = value;
            }
        }

        // ClientName
        private string _ClientName;
        public string ClientName
        {
            get
            {
                return _ClientName;
            }
            set
            {
                _ClientName = value;
            }
        }

        // Matter Description
        private string _MatterDescription;
        public string MatterDescription
        {
            get
            {
                return _MatterDescription;
            }
            set
            {
                _MatterDescription = value;
            }
        }

        // MatterCode
        private string _MatterCode;
        public string MatterCode
        {
            get
            {
                return _MatterCode;
            }
            set
            {
                _MatterCode = value;
            }
        }

        // ActionID
        private int _ActionID;
        /// <summary>
        /// Zero when the ACTIONID column is DBNull.
        /// </summary>
        public int ActionID
        {
            get
            {
                return _ActionID;
            }
            set
            {
                _ActionID = value;
            }
        }

        // CurrentVersion
        private int _CurrentVersion;
        /// <summary>
        /// Defaults to 1, not 0, when the column is DBNull.
        /// </summary>
        public int CurrentVersion
        {
            get
            {
                return _CurrentVersion;
            }
            set
            {
                _CurrentVersion = value;
            }
        }

        // DiaryTime
        private string _DiaryTime;
        /// <summary>
        /// Time of day taken from the DiaryDate column as HH:mm:ss text, e.g. "14:05:09". Stays
        /// null if the column could not be converted.
        /// </summary>
        public string DiaryTime
        {
            get
            {
                return _DiaryTime;
            }
            set
            {
                _DiaryTime = value;
            }
        }

        // DocumentTime
        private string _DocumentTime;
        public string DocumentTime
        {
            get
            {
                return _DocumentTime;
            }
            set
            {
                _DocumentTime = value;
            }
        }

        // id
        private int _id;
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Each icon is loaded on first access and then shared by every item in the process. The
        /// culture name is read only at that first load, so a later culture change does not reload
        /// an icon that is already cached.
        /// </summary>
        private static BitmapImage moUnknownIcon = null;
        private static BitmapImage moWordIcon = null;
        private static BitmapImage moXPSIcon = null;
        private static BitmapImage moImageIcon = null;
        private static BitmapImage moAudioIcon = null;
        private static BitmapImage moExcelIcon = null;
        private static BitmapImage moWebPageIcon = null;
        private static BitmapImage moMailIcon = null;
        private static BitmapImage moMovieIcon = null;
        private static BitmapImage moPDFIcon = null;
        private static BitmapImage moPowerpointIcon = null;
        private static BitmapImage moAttachment = null;
        private static BitmapImage moIsInDocFolderImage = null;
        private static BitmapImage moSharedImage = null;
        /// <summary>
        /// Lazy accessor: asks ResCode for the PNG resource in the current culture only while the
        /// field is still null. The other icon properties below follow the same pattern.
        /// </summary>
        public static BitmapImage PowerpointIcon
        {
            get
            {
                if (moPowerpointIcon == null) moPowerpointIcon = ResCode.GetPNGBitmapImage("LISTICONPowerpoint", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moPowerpointIcon;
            }
        }
        public static BitmapImage PDFIcon
        {
            get
            {
                if (moPDFIcon == null) moPDFIcon = ResCode.GetPNGBitmapImage("LISTICONPDF", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moPDFIcon;
            }
        }
        public static BitmapImage MailIcon
        {
            get
            {
                if (moMailIcon == null) moMailIcon = ResCode.GetPNGBitmapImage("LISTICONMail", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moMailIcon;
            }
        }
        public static BitmapImage ExcelIcon
        {
            get
            {
                if (moExcelIcon == null) moExcelIcon = ResCode.GetPNGBitmapImage("LISTICONExcel", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moExcelIcon;
            }
        }
        public static BitmapImage WebPageIcon
        {
            get
            {
                if (moWebPageIcon == null) moWebPageIcon = ResCode.GetPNGBitmapImage("LISTICONHTML", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moWebPageIcon;
            }
        }
        public static BitmapImage AudioIcon
        {
            get
            {
                if (moAudioIcon == null) moAudioIcon = ResCode.GetPNGBitmapImage("LISTICONAudio", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moAudioIcon;
            }
        }
        public static BitmapImage MovieIcon
        {
            get
            {
                if (moMovieIcon == null) moMovieIcon = ResCode.GetPNGBitmapImage("LISTICONMovie", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moMovieIcon;
            }
        }
        public static BitmapImage ImageIcon
        {
            get
            {
                if (moImageIcon == null) moImageIcon = ResCode.GetPNGBitmapImage("LISTICONImage", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moImageIcon;
            }
        }
        public static BitmapImage WordIcon
        {
            get
            {
                if (moWordIcon == null) moWordIcon = ResCode.GetPNGBitmapImage("LISTICONWord", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moWordIcon;
            }
        }
        public static BitmapImage XPSIcon
        {
            get
            {
                if (moXPSIcon == null) moXPSIcon = ResCode.GetPNGBitmapImage("LISTICONXPS", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moXPSIcon;
            }
        }
        /// <summary>
        /// The HasAttachment setter assigns this for "Y".
        /// </summary>
        public static BitmapImage Attachment
        {
            // Attachment image
            get
            {
                if (moAttachment == null) moAttachment = ResCode.GetPNGBitmapImage("Attachments", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moAttachment;
            }
        }
        /// <summary>
        /// The InDocFolder setter assigns this for "Y".
        /// </summary>
        public static BitmapImage IsInDocFolderImage
        {
            // In doc folder icon
            get
            {
                if (moIsInDocFolderImage == null) moIsInDocFolderImage = ResCode.GetPNGBitmapImage("OpenFolder40", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moIsInDocFolderImage;
            }
        }
        /// <summary>
        /// The IsShared setter assigns this for "Y", and InDocFolderImage prefers it over the
        /// in-folder image.
        /// </summary>
        public static BitmapImage SharedImage
        {
            // Shared doc folder icon
            get
            {
                if (moSharedImage == null) moSharedImage = ResCode.GetPNGBitmapImage("SharedIcon16", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moSharedImage;
            }
        }
        /// <summary>
        /// Fallback for DisplayType when the type is empty or has no case in its switch.
        /// </summary>
        public static BitmapImage UnknownIcon
        {
            get
            {
                // Load the unknown icon if it hasn't been loaded 
                if (moUnknownIcon == null) moUnknownIcon = ResCode.GetPNGBitmapImage("LISTICONUnknown", System.Globalization.CultureInfo.CurrentCulture.Name);
                return moUnknownIcon;
            }
        }



        // Formats the dates into a dd MMM yyyy format.
        public string DiaryDisplayDate
        {
            get
            {
                // Month names come from the current culture. An unset date shows DateTime.MinValue
                // in this format.
                return DiaryDate.ToString("dd MMM yyyy");
            }
        }

        public string DocumentDisplayDate
        {
            get
            {
                // Same format, applied to DocumentDate.
                return DocumentDate.ToString("dd MMM yyyy");
            }
        }

        // We have 1 method to fill the list, and 2 variants
        // Variant 1) version just loads the DSDocumentListItem records and return the list
        public static List<DSDocumentListItem> GetDocumentList(MatterItem oMatter, int nDocFolderID, ListDocumentType nListDocumentType, string sSearch)
        {
            // Zero for both values means no single action is fetched and no item is picked, so the
            // local oSelectedItem stays null and is thrown away.
            int nSelectedTrackReference = 0;
            int nSelectedActionId = 0;
            DSDocumentListItem oSelectedItem = null;
            return GetDocumentList(oMatter, nDocFolderID, nSelectedActionId, nSelectedTrackReference, ref oSelectedItem, nListDocumentType, sSearch);
        }

        // Variant 2) finds a previously selected document, and returns a pointer to the matching item in the list.
        public static List<DSDocumentListItem> GetDocumentList(
                            MatterItem oMatter,
                            int nDocFolderID, 
                            int nSelectedActionId,
                            int nSelectedTrackReference, 
                            ref DSDocumentListItem oSelectedItem,
                            ListDocumentType nListDocumentType,
                            string sSearch)
        {
            // We check here if the matter has good iManage integration or not.
            string imanagetoken = string.Empty;
            // When the IManageHandler check returns false, this returns null rather than an empty
            // list, so callers must handle null. If the check throws, loading carries on with the
            // token as it stands.
            try
            {
                if (IManageHandler.CheckImanageMatter(oMatter.Code, ref imanagetoken) == false)
                {
                    return null;
                }
            }
            catch (Exception ex)
	        {	
                // no problem, can't be an error
	        }

              
            // 25102013, If we have Imanage, then we need to add the IMDOCIDS so we can filter
            // out the ones that are being worked on in imanage now.

            // Find all the documents in iManage first
            XmlDocument oIMDocs = null;

            // A failure leaves oIMDocs null, and the request is then built without an IMDocs
            // element.
            try
            {
                // No-Exception clause
                // during IManage Search of Work Folders, by 
                // design.
                oIMDocs = IManageHandler.ListIMDocs(oMatter.Code, imanagetoken);
            }
            catch (Exception ex)
	        {	   
                // no problem, can't be an error
	        }


            ///////////////////////////////////////////////
            // Now get the matter documents. We pass an XML describing the query.

            DataSet oDataSet = default;

            // Add the filter choices to the XML
            var moXDoc = new XmlDocument();
            // The request is one Documents element whose attributes carry the filters, e.g.
            // matter="...", pagenumber="1", pagesize="5000", sortby="DocumentDate". The IMDocs and
            // Filters children are appended below it.
            var xRoot = moXDoc.CreateElement("Documents");
            moXDoc.AppendChild(xRoot);

            var att = moXDoc.CreateAttribute("matter");
            att.Value = oMatter.Code;
            xRoot.Attributes.SetNamedItem(att);

            att = moXDoc.CreateAttribute("pagenumber");
            att.Value = "1";
            xRoot.Attributes.SetNamedItem(att);

            // Only page 1, with a page size of 5000, is ever requested here.
            att = moXDoc.CreateAttribute("pagesize");
            att.Value = "5000";
            xRoot.Attributes.SetNamedItem(att);

            att = moXDoc.CreateAttribute("sortby");
            att.Value = "DocumentDate";
            xRoot.Attributes.SetNamedItem(att);

            // The search attribute appears only for a non-empty term, so an empty search adds no
            // filter.
            if (!(string.IsNullOrEmpty(sSearch)))
            {
                att = moXDoc.CreateAttribute("search");
                att.Value = sSearch;
                xRoot.Attributes.SetNamedItem(att);
            }

            // A zero action id or folder id leaves its attribute out of the request.
            if (nSelectedActionId != 0)
            {
                // We can pass the action id for fetching a single document
                att = moXDoc.CreateAttribute("selectedactionid");
                att.Value = nSelectedActionId.ToString();
                xRoot.Attributes.SetNamedItem(att);
            }

            if (nDocFolderID != 0)
            {
                att = moXDoc.CreateAttribute("docfolderid");
                att.Value = nDocFolderID.ToString();
                xRoot.Attributes.SetNamedItem(att);
            }

            // Add the IMDOCS to the xml
            if (oIMDocs != null)
                if (oIMDocs.SelectSingleNode("IMDocs") != null)
                {
                    // Only the inner XML of the fetched IMDocs node is copied, into a new element
                    // owned by the request document. A node cannot be appended straight into a
                    // different XmlDocument.
                    var newnode = moXDoc.CreateElement("IMDocs");
                    newnode.InnerXml = oIMDocs.SelectSingleNode("IMDocs").InnerXml;
                    xRoot.AppendChild(newnode);
                }

            // Add the document type filter
            XmlElement xFilters = moXDoc.CreateElement("Filters");
            // Filters/Types holds exactly one Type element, whose Value comes from
            // nListDocumentType.
            xRoot.AppendChild(xFilters);
            XmlElement xTypes = moXDoc.CreateElement("Types");
            xFilters.AppendChild(xTypes);
            XmlElement xType = moXDoc.CreateElement("Type");
            xTypes.AppendChild(xType);

            // If nListDocumentType is none of the three named values, the attribute is still added
            // with an empty Value.
            att = moXDoc.CreateAttribute("Value");
            if (nListDocumentType == ListDocumentType.Document) att.Value = "document";
            else if (nListDocumentType == ListDocumentType.Spreadsheet) att.Value = "spreadsheet";
            else if (nListDocumentType == ListDocumentType.Presentation) att.Value = "presentation";
           
            xType.Attributes.SetNamedItem(att);

            // The whole request travels as one VarWChar parameter with size -1, which maps to a
            // string of unlimited length.
            var oParameters = new OleDb.OleDbParameter[] { new OleDb.OleDbParameter("XML", OleDb.OleDbType.VarWChar, -1) };
            oParameters[0].Value = moXDoc.OuterXml;


            // Becomes true once the older procedure is used. It turns on the client-side sort,
            // search and type filtering further down, because that call receives neither the
            // search term nor the type filter.
            bool bMakesearch = false;
            try
            {
                // A null result from the IM2 call is treated like a failure and triggers the
                // fallback.
                oDataSet = SharedGlobals.GetDataSet("[dbo].[ky_NETSPGetDocumentsIM2]", oParameters);
                if (oDataSet == null)
                {
                    //  Most likely cause is that the updated ky_NETSPGetDocumentsIM2 has not been deployed, 
                    //  so this is a non-fatal error
                    bMakesearch = true;
                    try
                    {
                        // The fallback builds an EXEC statement with the four values quoted
                        // inline. Single quotes in the matter code and the IMDocs XML are doubled
                        // so they stay inside the SQL string literals, e.g. a'b becomes a''b.
                        string sProtocol = string.Format(
                            "EXEC [dbo].[ky_NETSPGetDocumentsIM] '{0}', '{1}', '{2}', '{3}'",
                            oMatter.Code.Replace("'", "''"), 
                            nSelectedActionId.ToString(), 
                            nDocFolderID.ToString(),
                            (oIMDocs == null ? string.Empty : oIMDocs.InnerXml).Replace("'", "''"));
                        // If this throws too, oDataSet stays null and an empty list is returned
                        // below.
                        oDataSet = SharedGlobals.GetDataSet(sProtocol);
                    }
                    catch (Exception ex)
	                {	
	           
                    }

                }
            }
            catch (Exception exx)
            {
                // Same fallback as above, reached when the IM2 call throws instead of returning
                // null.
                bMakesearch = true;
                try
	            {
                    string sProtocol = string.Format(
                        "EXEC [dbo].[ky_NETSPGetDocumentsIM] '{0}', '{1}', '{2}', '{3}'",
                        oMatter.Code.Replace("'", "''"),
                        nSelectedActionId.ToString(),
                        nDocFolderID.ToString(),
                        (oIMDocs == null ? string.Empty : oIMDocs.InnerXml).Replace("'", "''"));
                    oDataSet = SharedGlobals.GetDataSet(sProtocol);

	            }
	            catch (Exception ex)
	            {	
	          
	            }             
            }
            

            // Returns an empty list, not null, when neither call produced data. Only the matter
            // check above returns null.
            if (oDataSet == null)
                return new List<DSDocumentListItem>();

            DataTable oDataTable = null;
            try
            {
                // Only the first table of the result is used.
                oDataTable = oDataSet.Tables[0];

                // If we need to sort, because we could not use the new version of ky_NETSPGetDocumentsIM2
                if (bMakesearch)
                    if (oDataTable != null)
                    {
                        // Sorting through DefaultView and ToTable gives a new sorted table. The
                        // fallback list is therefore ordered by DiaryDate, newest first, whereas
                        // the IM2 request asks for DocumentDate.
                        var dvSort = oDataTable.DefaultView;
                        dvSort.Sort = "DiaryDate Desc";
                        oDataTable = dvSort.ToTable();
                    }

            }
            catch (Exception ex)
            {
                // A missing first table or a failed sort ends up here. The data set is released
                // and an empty list is returned.
                try
                {
                    oDataSet.Dispose();
                }
                catch (Exception ex3)
	            {	  
	          
	            }
                oDataSet = null;
                return new List<DSDocumentListItem>();
            }

            if (oDataTable == null)
            {
                try
                {
                    oDataSet.Dispose();
                }
                catch (Exception ex2)
	            {	
	       
	            }
                oDataSet = null;
                return new List<DSDocumentListItem>();
            }

            // With zero rows, both the table and the data set are disposed before an empty list is
            // returned.
            if ((oDataTable.Rows.Count == 0))
            {
                try
                {
                    oDataTable.Dispose();
                }
                catch (Exception ex3)
	            {	
	         
	            }
                oDataTable = null;

                try
                {
                    oDataSet.Dispose();
                }
                catch (Exception ex3)
	            {	
	         
	            }
                oDataSet = null;
                return new List<DSDocumentListItem>();
            }
            

            // Create the collection and load it
            var moDocumentList = new List<DSDocumentListItem>();

            // Iterate the records. 
            foreach (DataRow oRow in oDataTable.Rows)
            {
                // Used only on the fallback path. With no search term every row passes; otherwise
                // a row passes when the term appears in RowDocument, DocumentName or RowShortText,
                // ignoring case.
                bool bAddThisRow = false;

                var oNewItem = new DSDocumentListItem();

                if (bMakesearch)
                    if (string.IsNullOrEmpty(sSearch))
                        bAddThisRow = true;

                // Client, description and code come from the matter object, not from the row, so
                // every item from one call shares them.
                oNewItem.ClientName = oMatter.Name;
                oNewItem.MatterDescription = oMatter.Description;
                oNewItem.MatterCode = oMatter.Code;
                oNewItem.RowDocClass = oRow["DocClass"].ToString();
                oNewItem.RowIMDocID = oRow["IMDocID"].ToString();

                // We need to avoid an exception here if the value is null, as it is still a valid document.
                if (!(Information.IsDBNull(oRow["TrackReference"])))
                    oNewItem.TrackReference = Conversions.ToInteger(oRow["TrackReference"]);
                else
                    oNewItem.TrackReference = 0;

                oNewItem.FilePath = oRow["FilePath"].ToString();
                oNewItem.Source = oRow["DocumentSource"].ToString();
                oNewItem.RowFileType = oRow["TYPE"].ToString();
                // The setter turns the column text into "Y" or "N" and sets the attachment icon at
                // the same time.
                oNewItem.HasAttachment = oRow["Attachments"].ToString();
                oNewItem.RowSubject = oRow["Subject"].ToString();
                oNewItem.RowDocument = oRow["Document"].ToString();

                // IndexOf with CurrentCultureIgnoreCase, so the search "lease" matches "New Lease"
                // anywhere in the text.
                if (bMakesearch)
                {
                    if (!(string.IsNullOrEmpty(sSearch)))
                        if (oNewItem.RowDocument.IndexOf(sSearch, 0, System.StringComparison.CurrentCultureIgnoreCase) > -1) bAddThisRow = true;
                }


                oNewItem.DocumentName = oNewItem.RowDocument;

                if (bMakesearch)
                {
                    if (!(string.IsNullOrEmpty(sSearch)))
                        if (oNewItem.DocumentName.IndexOf(sSearch, 0, System.StringComparison.CurrentCultureIgnoreCase) > -1) bAddThisRow = true;
                }

                oNewItem.RowShortText = oRow["ShortText"].ToString();

                if (bMakesearch)
                {
                    if (!(string.IsNullOrEmpty(sSearch)))
                        if (oNewItem.RowShortText.IndexOf(sSearch, 0, System.StringComparison.CurrentCultureIgnoreCase) > -1) bAddThisRow = true;
                }


                // We need to avoid an exception here if the document has no action id, as it is still a valid document.
                if (!(Information.IsDBNull(oRow["ACTIONID"])))
                    oNewItem.ActionID = Conversions.ToInteger(oRow["ACTIONID"]);
                else
                    oNewItem.ActionID = 0;

                // Derived from the TYPE column, e.g. "docx" becomes "Document". The fallback type
                // filter below compares against this value.
                oNewItem.DocumentType = GetDocumentTypeFromFileType(oNewItem.RowFileType);

                // Only a true value sets "Y"; a false one leaves the constructor's "N" and no
                // image. The same applies to IsShared below.
                if (Conversions.ToBoolean(oRow["IsInDocFolder"]))
                    oNewItem.InDocFolder = "Y";

                if (Conversions.ToBoolean(oRow["IsShared"]))
                    oNewItem.IsShared = "Y";

                // We need to fail gracefully if the document does not have a document date
                try
                {
                    // Formatting to yyyyMMdd and parsing back drops the time of day: a value at
                    // 14:05:09 keeps only its date at midnight, and DiaryTime becomes "14:05:09".
                    // A DBNull or unconvertible value throws, the exception is swallowed, and both
                    // fields keep their defaults.
                    oNewItem.DiaryDate = DateTime.ParseExact(Conversions.ToDate(oRow["DiaryDate"]).ToString("yyyyMMdd"), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                    // HH is the 24-hour clock.
                    oNewItem.DiaryTime = Conversions.ToDate(oRow["DiaryDate"]).ToString("HH:mm:ss");
                }
                catch (Exception ex)
	            {	
	          
	            }

                try
                {
                    // Same split into date part and time text as for DiaryDate, and failures are
                    // swallowed the same way.
                    oNewItem.DocumentDate = DateTime.ParseExact(Conversions.ToDate(oRow["DocumentDate"]).ToString("yyyyMMdd"), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                    oNewItem.DocumentTime = Conversions.ToDate(oRow["DocumentDate"]).ToString("HH:mm:ss");
                }
                catch (Exception ex)
	            {	
	          
	            }

                oNewItem.DocumentClass = oRow["DocumentClassDescription"].ToString();
                oNewItem.EmailFrom = oRow["EMAILADDRESS"].ToString();
                oNewItem.EmailTo = oRow["ADDRESSTO"].ToString();

                // We need to avoid an exception here if the value is null, as it is still a valid document.
                if (!(Information.IsDBNull(oRow["CurrentVersion"])))
                    oNewItem.CurrentVersion = Conversions.ToInteger(oRow["CurrentVersion"]);
                else
                    oNewItem.CurrentVersion = 1;

                // Must run after RowSubject and RowShortText are set, because it reads both.
                oNewItem.SetSubject();

                // Records whether this row went into the list, so that only listed rows can become
                // the selected item.
                bool bProcessed = false;

                if (bMakesearch)
                {
                    // Without the server side filtering, we filter on the search term and the document type here.

                    if (bAddThisRow)
                    {
                            // Each ListDocumentType is paired with its type string. On the
                            // fallback path, a row whose type is, say, "PDF" or "E-Mail" is
                            // dropped whatever the list type.
                            if (
                                nListDocumentType == ListDocumentType.Document
                                && string.CompareOrdinal(oNewItem.DocumentType, "Document") == 0
                            )
                            {
                                moDocumentList.Add(oNewItem);
                                bProcessed = true;
                            }
                            else if (
                                    nListDocumentType == ListDocumentType.Spreadsheet
                                    && string.CompareOrdinal(oNewItem.DocumentType, "Spreadsheet") == 0
                                )
                            {
                                moDocumentList.Add(oNewItem);
                                bProcessed = true;
                            }
                            else if (
                                    nListDocumentType == ListDocumentType.Presentation
                                    && string.CompareOrdinal(oNewItem.DocumentType, "Presentation") == 0
                                )
                            {
                                moDocumentList.Add(oNewItem);
                                bProcessed = true;
                            }
                    }
                }
                else
                {
                    // On the IM2 path every returned row is kept, since the search and type were
                    // sent inside the request XML.
                    moDocumentList.Add(oNewItem);
                    bProcessed = true;
                }


                // If needed, return pointer to the document we need

                if (bProcessed)
                {
                    // Zero means no selection is wanted. If several listed rows share the track
                    // reference, the last one wins.
                    if (nSelectedTrackReference != 0)
                    {
                        if (oNewItem.TrackReference == nSelectedTrackReference)
                        {
                            oSelectedItem = oNewItem;
                        }
                    }
                }
            }


          
            // Clean up
            try
            {
                // All row values have already been copied into the items, so the returned list
                // does not depend on the disposed table or data set.
                oDataTable.Dispose();
            }
            catch (Exception ex)
                {	
          
                }
            oDataTable = null;

            try
            {
                oDataSet.Dispose();
            }
            catch (Exception ex)
                {	
          
                }           
            oDataSet = null;

            return moDocumentList;
        }

         
        /// <summary>
        /// Only these three types can be requested. The value chooses the Type filter text in the
        /// request and the type check on the fallback path.
        /// </summary>
        public enum ListDocumentType
        {
            Document = 0,
            Spreadsheet = 1,
            Presentation = 2
        }

        /// <summary>
        /// Maps a file extension without its dot, compared after upper-casing, to the type names
        /// that DisplayType and the list filter expect. For example, "Jpeg" gives "Image", but
        /// ".pdf" with the dot gives "Unknown".
        /// </summary>
        public static string GetDocumentTypeFromFileType(string sFileType)
        {
            if (sFileType == null) return "Unknown";

            switch (sFileType.ToString().ToUpper())
            {
                case "BMP":
                case "GIF":
                case "G3N":
                case "JPG":
                case "JPEG":
                case "JPE":
                case "PNG":
                case "TIF":
                case "TIFF":
                    return "Image";
                case "MOV":
                case "MP4":
                case "MPG":
                case "MPEG":
                case "AVI":
                case "WMV":
                case "SWF":
                    return "Multimedia";
                case "MP3":
                case "3GP":
                case "WAV":
                case "WMA":
                case "OGG":
                case "FLAC":
                    return "Audio";
                case "HTML":
                case "HTM":
                case "XML":
                    return "Web Page";
                case "XLS":
                case "XLSX":
                case "CSV":
                case "ODS":
                    return "Spreadsheet";
                case "MSG":
                case "EML":
                case "OFT":
                    return "E-Mail";
                case "DOC":
                case "DOCX":
                case "RTF":
                case "INI":
                case "TXT":
                case "ODT":
                    return "Document";
                case "PDF":
                    return "PDF";
                case "PPT":
                case "PPTX":
                case "ODP":
                    return "Presentation";
                case "XPS":
                    return "XPS Document";
                case "ATTACHMENTS":
                    return "Attachments";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Uses RowSubject when present. Otherwise it takes RowShortText, cuts it to 120
        /// characters, then keeps cutting at the last space while that space lies past index 99.
        /// For example, a text whose spaces within the first 120 characters are at 95 and 110 ends
        /// up as its first 110 characters; a text with no spaces stays at 120.
        /// </summary>
        private void SetSubject()
        {
            // If there's no subject, we use the short text

            if (string.CompareOrdinal(RowSubject ?? "", "") == 0)
            {
                // If RowShortText is null, the Length call throws, the catch swallows it, and
                // Subject stays null.
                Subject = RowShortText;
                try
                {
                    if (Subject.Length > 120)
                        Subject = Subject.Substring(0, 120);
                    while (Subject.LastIndexOf(" ") > 99)
                        Subject = Subject.Substring(0, Subject.LastIndexOf(" "));
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                Subject = RowSubject;
            }

        }

        /// <summary>
        /// Reads Count and item(i) from the passed object through VB late binding, so any
        /// collection with those members works. Each entry becomes a doc element with imdocid,
        /// trackreference and filepath attributes under a copydocs root. The XML text then replaces
        /// the clipboard contents, and System.Windows.Clipboard needs an STA thread.
        /// </summary>
        public static void CreateCopyList(object oSelected)
        {
            int nCount = 0;
            XmlDocument oXDoc;

            if (oSelected == null)
                return;
            try
            {
                // A failure leaves nCount at 0, which returns without touching the clipboard.
                nCount = Conversions.ToInteger(NewLateBinding.LateGet(oSelected, null, "Count", new object[] { }, null, null, null));
            }
            catch (Exception ex)
            {
                // No exception clause required, the assumption is that if this fails, this is not a
                // DataGrid for which the process was intended. 
            }

            if (nCount == 0)
                return;

            oXDoc = new XmlDocument();

            XmlElement xRoot = oXDoc.CreateElement("copydocs");
            oXDoc.AppendChild(xRoot);
            
            // Indexes run from 0 to Count - 1.
            for (int i = 0, loopTo = nCount - 1; i <= loopTo; i += 1)
            {
                DSDocumentListItem oItem = null;
                try {
                    // The as cast gives null for an element that is not a DSDocumentListItem.
                    oItem = NewLateBinding.LateGet(oSelected, null, "item", new object[] { i }, null, null, null) as DSDocumentListItem;                
                }
                catch (Exception ex)
                {
                    // No exception clause required, the assumption is that if this fails, this is not a
                    // datagrid for which the process was intended. 
                }

                
                XmlElement xChild = oXDoc.CreateElement("doc");
                xRoot.AppendChild(xChild);
                

                XmlAttribute att = oXDoc.CreateAttribute("imdocid");
                att.Value = oItem.RowIMDocID;
                xChild.Attributes.SetNamedItem(att);

                att = oXDoc.CreateAttribute("trackreference");
                att.Value = oItem.TrackReference.ToString();
                xChild.Attributes.SetNamedItem(att);

                att = oXDoc.CreateAttribute("filepath");
                att.Value = oItem.FilePath;
                xChild.Attributes.SetNamedItem(att);

            }

            System.Windows.Clipboard.Clear();

            // InnerXml gives the whole copydocs element as one string.
            System.Windows.Clipboard.SetText(oXDoc.InnerXml);
        }

        /// <summary>
        /// Sends this item's TrackReference, the logged-on handler and the reason to
        /// ky_NETSPDocumentAccess through a new KHData. Failures while creating KHData, executing
        /// the procedure or disposing are swallowed, so the caller never learns whether the entry
        /// was written.
        /// </summary>
        public void LogAccess(string sReason)
        {
            // This is an access log procedure that is logged under the handler of the logged on user, when 
            // a user selects a document.
            KHData objKHData = null;

            try
            {
                objKHData = new KHData();
            }
            catch (Exception ex)
	        {	   
	            // no problem, can't be an error
	        }

            if (objKHData == null)
                return;

            OleDb.OleDbParameter objParameter = default;
            OleDb.OleDbParameter objParameter2 = default;
            OleDb.OleDbParameter objParameter3 = default;

            objParameter = new OleDb.OleDbParameter("TrackReference", OleDb.OleDbType.Integer);
            objParameter.Value = TrackReference;

            objParameter2 = new OleDb.OleDbParameter("Handler", OleDb.OleDbType.VarChar, 10);
            objParameter2.Value = ComponentLogon.LogonHandler.sHandler;


            objParameter3 = new OleDb.OleDbParameter("Comment", OleDb.OleDbType.VarChar, 500);
            // Null becomes empty. Text over 500 characters is cut to 500 to fit the Comment size
            // and then trimmed, so 600 characters with spaces at positions 498 and 499 become 498.
            // Text of 500 characters or fewer is sent untrimmed.
            if (string.IsNullOrEmpty(sReason))
                sReason = string.Empty;
            else if (sReason.Length > 500)
                sReason = sReason.Substring(0, 500).Trim();
            objParameter3.Value = sReason;

            var parameters = new OleDb.OleDbParameter[] { objParameter, objParameter2, objParameter3 };
            
            try
            {
                objKHData.ExecuteNonQuery("[dbo].[ky_NETSPDocumentAccess]", parameters, true);
            }
            catch (Exception ex)
	        {	  
                // no problem, can't be an error
	        }


            try
            {
                objKHData.Dispose();
            }
            catch (Exception ex)
	        {	  
                // no problem, can't be an error
	        }
            
            try
            {
                objKHData = null;
            }
            catch (Exception ex)
	        {	 
                // no problem, can't be an error
	        }
            
        }

        /// <summary>
        /// Same procedure call as the instance LogAccess, but it takes the track reference directly
        /// so no item object is needed. Both bodies must change together if the procedure's
        /// parameters change.
        /// </summary>
        public static void LogAccess(int nTrackReference, string sReason)
        {
            // This is an access log procedure that is logged under the handler of the logged on user, when 
            // a user selects a document.

            // We run this instead when the caller has a track reference but no objects.
            KHData objKHData = null;

            try
            {
                objKHData = new KHData();
            }
            catch (Exception ex)
	        {	
                // no problem, can't be an error
	        }

            if (objKHData == null)
                return;

            OleDb.OleDbParameter objParameter = default;
            OleDb.OleDbParameter objParameter2 = default;
            OleDb.OleDbParameter objParameter3 = default;

            objParameter = new OleDb.OleDbParameter("TrackReference", OleDb.OleDbType.Integer);
            objParameter.Value = nTrackReference;

            objParameter2 = new OleDb.OleDbParameter("Handler", OleDb.OleDbType.VarChar, 10);
            objParameter2.Value = ComponentLogon.LogonHandler.sHandler;


            objParameter3 = new OleDb.OleDbParameter("Comment", OleDb.OleDbType.VarChar, 500);
            // Same null and 500-character handling of the reason as in the instance overload.
            if (string.IsNullOrEmpty(sReason))
                sReason = string.Empty;
            else if (sReason.Length > 500)
                sReason = sReason.Substring(0, 500).Trim();
            objParameter3.Value = sReason;

            var parameters = new OleDb.OleDbParameter[] { objParameter, objParameter2, objParameter3 };

            try
            {
                objKHData.ExecuteNonQuery("[dbo].[ky_NETSPDocumentAccess]", parameters, true);
            }
            catch (Exception ex)
	        {	
	            // no problem, can't be an error
            }


            try
            {
                objKHData.Dispose();
            }
            catch (Exception ex)
	        {	
                // no problem, can't be an error
	        }
            
            try
            {
                objKHData = null;
            }
            catch (Exception ex)
	        {	
                // no problem, can't be an error
	        }
        }

    }


}
