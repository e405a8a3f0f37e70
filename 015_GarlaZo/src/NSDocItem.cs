/*
 * Holds the identifiers and path of one document and stores its file for a matter, either on a
 * share or in Azure blob storage. SaveAsKeyhouseDocument and SaveAsNewDocument query stored
 * procedures through KHData, fill a path template from GetKeyhouseLocation with a track reference
 * and extension, and pass the file to CopyToNewPath. CopyToNewPath stamps custom properties into
 * Word, Excel and PowerPoint files through interop before copying, and falls back to a plain copy
 * if automation throws. GetDocument resolves the source file through NSIManageHandler when active,
 * sharing the static msTempFolder. Caught failures surface as 0, an empty string or false.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using GalvoNix;
using KHAzureFunctions;
using KHCommonControls;
using PeldeLin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GarlaZo
{
    /// <summary>
    /// Instance state is the seven property values plus the cached text. The save methods and
    /// IsReadOnly read FilePath, Type, TrackReference, DocumentName, MatterCode or IMDocID, so
    /// callers must fill those before calling them. The static members take their input as
    /// arguments, apart from Globals and NetworkSecurity settings and the shared msTempFolder, and
    /// can be called without an instance.
    /// </summary>
    public class NSDocItem
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable view so that only the
        /// matching public properties show. Each property below is a plain get and set over one of
        /// these fields, with no validation or change notification, so any value a caller assigns
        /// is used as it stands.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _IMDocID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _FilePath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _Type;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _DocumentName;
        /// <summary>
        /// The track reference is the key sent to the stored procedures and to
        /// NSIManageHandler.StoreFile. A value of 0 is the unset state, and CopyToNewPath treats a
        /// track reference of 0 as an untracked copy: it moves or copies the file to the share path
        /// instead of making a tracked copy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _TrackReference;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _MatterCode;
        /// <summary>
        /// Set to 0 by the constructor; SaveAsKeyhouseDocument sends it as the Version parameter
        /// when it asks the database how to name the uploaded blob.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _Version;
        /// <summary>
        /// Cache for DocumentText. Null means not loaded yet, while an empty string means loaded
        /// but empty or unreadable, so a failed read is not attempted again on later gets.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _msDocumentText;
        /// <summary>
        /// Static, so GetDocument creates one temporary folder on first need and every instance
        /// reuses it for the rest of the process. Nothing in this class clears or deletes it.
        /// </summary>
        private static string msTempFolder;
        /// <summary>
        /// Version starts at 0 explicitly. The other ints default to 0 and the strings to null,
        /// which the methods below treat like empty strings through their IsNullOrEmpty and
        /// CompareString checks.
        /// </summary>
        public NSDocItem() => this.Version = 0;
        public string IMDocID
        {
            get => this._IMDocID;
            set => this._IMDocID = value;
        }

        public string FilePath
        {
            get => this._FilePath;
            set => this._FilePath = value;
        }

        public string Type
        {
            get => this._Type;
            set => this._Type = value;
        }

        public string DocumentName
        {
            get => this._DocumentName;
            set => this._DocumentName = value;
        }

        public int TrackReference
        {
            get => this._TrackReference;
            set => this._TrackReference = value;
        }

        public string MatterCode
        {
            get => this._MatterCode;
            set => this._MatterCode = value;
        }

        public int Version
        {
            get => this._Version;
            set => this._Version = value;
        }

        private string msDocumentText
        {
            get => this._msDocumentText;
            set => this._msDocumentText = value;
        }

        /// <summary>
        /// Loads lazily. The first get reads FilePath through NetworkSecurity.FileText and stores
        /// the result, and later gets return the stored string without touching the file again.
        /// Assigning a new FilePath after a get does not refresh the text, because only a null
        /// cache triggers a read.
        /// </summary>
        public string DocumentText
        {
            get
            {
                if (this.msDocumentText == null)
                {
                    try
                    {
                        // Any exception from the read, including one caused by a null FilePath, is
                        // swallowed and leaves msDocumentText null. The check just below then
                        // turns that null into an empty string.
                        this.msDocumentText = GarlaZo.NetworkSecurity.FileText(this.FilePath);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    // Turning null into string.Empty gives callers a non-null result and also
                    // marks the text as loaded. A missing or unreadable file therefore costs one
                    // read attempt only.
                    if (string.IsNullOrEmpty(this.msDocumentText))
                        this.msDocumentText = string.Empty;
                }
                return this.msDocumentText;
            }
        }

        /// <summary>
        /// Decides whether a document may be edited in place. With no FilePath it judges by Type;
        /// with a FilePath it judges by the file's extension and then by the file system.
        /// GetDocument uses it to choose between downloading a copy and checking a document out.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // An item with neither a local path nor an IMDocID has nothing to open, so it
                // counts as read-only.
                if (string.IsNullOrEmpty(this.FilePath))
                {
                    if (string.IsNullOrEmpty(this.IMDocID))
                        return true;
                    // Type is matched as stored and case-sensitively, so only the upper-case codes
                    // listed return true. Anything else, including a null Type, which matches no
                    // case, reaches the default and returns false.
                    switch (this.Type)
                    {
                        // The listed mail, PDF, image, audio, video and markup types are reported
                        // as read-only in this branch without any file check.
                        case "MSG":
                        case "OFT":
                        case "PDF":
                        case "JPG":
                        case "JPEG":
                        case "JPE":
                        case "BMP":
                        case "PNG":
                        case "GIF":
                        case "TIF":
                        case "TIFF":
                        case "AVI":
                        case "WMV":
                        case "MOV":
                        case "MP4":
                        case "MP3":
                        case "MP2":
                        case "OGG":
                        case "FLAC":
                        case "WAV":
                        case "MPG":
                        case "MPEG":
                        case "3GP":
                        case "SWF":
                        case "FLV":
                        case "HTM":
                        case "HTML":
                        case "XML":
                            return true;
                        default:
                            return false;
                    }
                }
                else
                {  
                    // The extension is taken from the last backslash segment only, so a dot in a
                    // folder name is ignored. For C:\Work\v1.2\Report.final.pdf the segment is
                    // Report.final.pdf and the upper-cased extension PDF; a name with no dot
                    // yields an empty string and reaches the default case.
                    string uCasePath = this.FilePath;
                    int num = uCasePath.LastIndexOf("\\");
                    if (num > -1)
                        uCasePath = uCasePath.Substring(num + 1);
                    int startIndex = uCasePath.LastIndexOf(".");
                    // Upper-casing here makes the path check case-insensitive, unlike the Type
                    // check above: report.Pdf and REPORT.PDF both give PDF.
                    string str = startIndex <= -1 ? "" : uCasePath.Substring(startIndex + 1).ToUpper();
                    switch (str)
                    {
                        case "MSG":
                        case "OFT":
                        case "PDF":
                        case "JPG":
                        case "JPEG":
                        case "JPE":
                        case "BMP":
                        case "PNG":
                        case "GIF":
                        case "TIF":
                        case "TIFF":
                        case "AVI":
                        case "WMV":
                        case "MOV":
                        case "MP4":
                        case "MP3":
                        case "MP2":
                        case "OGG":
                        case "FLAC":
                        case "WAV":
                        case "MPG":
                        case "MPEG":
                        case "3GP":
                        case "SWF":
                        case "FLV":
                        case "HTM":
                        case "HTML":
                        case "XML":
                            return true;
                        default:
                            // For any other extension the file must exist and lack the ReadOnly
                            // attribute to be editable. A path that no longer exists is reported
                            // as read-only rather than editable.
                            if (!GarlaZo.NetworkSecurity.FileExists(this.FilePath))
                                return true;
                            // The mask isolates the ReadOnly bit, so other attributes such as
                            // Archive or Hidden set alongside it do not affect the result.
                            return (GarlaZo.NetworkSecurity.FileGetAttributes(this.FilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the file at FilePath under this item's existing TrackReference and returns that
        /// reference, or 0 when the file is missing or storage fails. With blob storage enabled it
        /// uploads under a name built from database details; otherwise it computes a share path for
        /// sMatter, replaces any file already there, and hands the copy to CopyToNewPath together
        /// with bReadOnly.
        /// </summary>
        public int SaveAsKeyhouseDocument(string sMatter, bool bReadOnly)
        {
            bool azureResultIsReadOnly = false;
            string FullFileName = this.FilePath;
            // An item with no path has nothing to store. 0 is the failure value shared by every
            // early exit of this method.
            if (string.IsNullOrEmpty(FullFileName))
                return 0;
            try
            {
                // The existence check sits in its own try so that an exception from
                // NetworkSecurity.FileExists also ends in 0 instead of reaching the caller.
                if (!GarlaZo.NetworkSecurity.FileExists(FullFileName))
                    return 0;
            }
            catch (Exception ex2)
            {
                ProjectData.SetProjectError(ex2);
                ProjectData.ClearProjectError();
                return 0;
            }
            // The blob branch never reaches the share-path logic below: every route through this
            // block returns from inside it.
            if (Globals.UseAzureBlobStorage)
            {
                if (!GarlaZo.NetworkSecurity.FileExists(this.FilePath))
                    return 0;
                // Both values go to ky_NETSPGetAzureDATInfo as integers. The row it returns, not
                // this object, supplies MatterUniqueID, TrackReference, IsCurrent and
                // RetrievedVersion for the blob name.
                OleDbParameter[] OleDBParameters = new OleDbParameter[2]{ new OleDbParameter("TrackReference", OleDbType.Integer), new OleDbParameter("Version", OleDbType.Integer) }; 
                OleDBParameters[0].Value =  this.TrackReference;
                OleDBParameters[1].Value =  this.Version;
                KHData khData = null;
                try
                {
                    khData = GarlaZo.NetworkSecurity.GetKHD();
                }
                catch (Exception ex1)
                {
                    ProjectData.SetProjectError(ex1);
                    ProjectData.ClearProjectError();
                }
                // Without a KHData connection the blob cannot be named, so the method gives up
                // before building anything.
                if (khData == null)
                    return 0;
                DataSet dsDocInfo = null;
                try
                {
                    dsDocInfo = khData.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetAzureDATInfo]", OleDBParameters, false);
                }
                catch (Exception ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    ProjectData.ClearProjectError();
                }
                // Only the first row of the first table is used. The nested checks guard each
                // level before indexing, so an empty result skips the upload but still falls
                // through to the disposal and the return below.
                if (dsDocInfo != null)
                {
                    if (dsDocInfo.Tables != null)
                        if (dsDocInfo.Tables.Count > 0)
                            if (dsDocInfo.Tables[0].Rows != null)
                                if (dsDocInfo.Tables[0].Rows.Count > 0)
                                {
                                    string filenametouseonazure = string.Empty;
                                    AzureResult azureResult = null;
                                    DataRow drCurrent = dsDocInfo.Tables[0].Rows[0];
                                    // The blob name is MatterUniqueID and TrackReference from the
                                    // row, each trimmed and joined by a backslash. For example
                                    // MatterUniqueID M100, TrackReference 2345, IsCurrent true and
                                    // a local file ending .docx give M100\2345.docx in the client
                                    // folder.
                                    filenametouseonazure = drCurrent["MatterUniqueID"].ToString().Trim() + "\\" + drCurrent["TrackReference"].ToString().Trim();
                                    // IsCurrent picks both the name and the folder: a current
                                    // version keeps the plain name, anything else gets a version
                                    // suffix and is sent to the versions folder.
                                    if (Conversions.ToBoolean(drCurrent["IsCurrent"]))
                                        filenametouseonazure += System.IO.Path.GetExtension(FullFileName);
                                    else
                                    {
                                        // A non-current row adds _V and RetrievedVersion before
                                        // the extension, so the same example with RetrievedVersion
                                        // 3 becomes M100\2345_V3.docx. azureResultIsReadOnly then
                                        // routes the upload to
                                        // Globals.AzureBlobStorageClientVersionsFolder.
                                        filenametouseonazure = filenametouseonazure + "_V" + drCurrent["RetrievedVersion"].ToString().Trim() + System.IO.Path.GetExtension(FullFileName);
                                        azureResultIsReadOnly = true;
                                    }

                                    // Nulling the row only drops the reference; its values have
                                    // already been copied into filenametouseonazure.
                                    drCurrent = null;
                                    azureResult = null;
                                    try
                                    {
                                        // Version uploads go without metadata, while current
                                        // uploads carry the AzureMetaData returned by
                                        // NetworkSecurity.GetAllFileMetadata for this
                                        // TrackReference. The 0 passed there is a literal second
                                        // argument, not this item's Version.
                                        if (azureResultIsReadOnly)
                                            azureResult = AzureFunctions.UploadDocumentToAzure(FullFileName, filenametouseonazure, Globals.AzureBlobStorageClientVersionsFolder);
                                        else
                                        {
                                            AzureMetaData fileProperties = NetworkSecurity.GetAllFileMetadata(this.TrackReference, 0);
                                            azureResult = AzureFunctions.UploadDocumentToAzure(FullFileName, filenametouseonazure, Globals.AzureBlobStorageClientFolder, fileProperties);
                                        }
                                    }
                                    catch (Exception ex23)
                                    {
                                        ProjectData.SetProjectError(ex23);
                                        ProjectData.ClearProjectError();
                                    }
                                }

                    // The data set and the KHData connection are disposed in separate guarded
                    // steps, so a failure releasing one does not prevent releasing the other or
                    // returning.
                    try
                    {
                        dsDocInfo.Dispose();
                    }
                    catch (Exception ex24)
                    {
                        ProjectData.SetProjectError(ex24);
                        ProjectData.ClearProjectError();
                    }
                    dsDocInfo = null;
                }
                try
                {
                    khData.Dispose();
                }
                catch (Exception ex5)
                {
                    ProjectData.SetProjectError(ex5);
                    ProjectData.ClearProjectError();
                }
                khData = null;
                // The blob branch ends here and returns TrackReference once a KHData connection
                // was obtained.
                return this.TrackReference;
            }
            // From here on the file goes to a share path. FileName is the last backslash segment
            // of the source path and str its upper-cased extension without the dot, which
            // CopyToNewPath uses to choose Word, Excel, PowerPoint or plain copying.
            int nLastSeparator = FullFileName.LastIndexOf("\\");
            string FileName = nLastSeparator <= -1 ? FullFileName : FullFileName.Substring(nLastSeparator + 1);
            int startIndex = FileName.LastIndexOf(".");
            string str = startIndex <= -1 ? "" : FileName.Substring(startIndex + 1).ToUpper();
            // GetKeyhouseLocation returns a full path without extension, with DocumentName and
            // TrackReference already substituted. Null or empty means the matter's storage folder
            // could not be resolved or created, so nothing is copied.
            string storageCaseMatterCode = GetKeyhouseLocation(sMatter, this.DocumentName, this.TrackReference);
            if (string.IsNullOrEmpty(storageCaseMatterCode))
                return 0;
            // The extension is reattached with its dot and original case from FileName.
            // DocumentName Letter, source file draft.Docx and track reference 55 under a
            // {DocumentName}_{NewTrackRef} template give ...\Letter_55.Docx, while str stays DOCX.
            if (!string.IsNullOrEmpty(str))
            {
                int nLastDot = FileName.LastIndexOf(".");
                if (nLastDot > -1)
                    storageCaseMatterCode += FileName.Substring(nLastDot);
            }
            try
            {
                // An existing file at the target is removed first so the copy writes a fresh file.
                // If it exists but cannot be deleted, or the existence check throws, the method
                // returns 0 rather than copying over it.
                if (GarlaZo.NetworkSecurity.FileExists(storageCaseMatterCode))
                {
                    try
                    {
                        GarlaZo.NetworkSecurity.DeleteFileHard(storageCaseMatterCode);
                    }
                    catch (Exception ex4)
                    {
                        ProjectData.SetProjectError(ex4);
                        ProjectData.ClearProjectError();
                        return 0;
                    }
                }
            }
            catch (Exception ex25)
            {
                ProjectData.SetProjectError(ex25);
                ProjectData.ClearProjectError();
                return 0;
            }
            // CopyToNewPath receives version number 0. Only its plain-copy branch for the
            // UpdateDocFieldsOnCopy setting N raises that to 1 before a tracked copy; a false
            // result from the copy ends the method with 0.
            if (!CopyToNewPath(FullFileName, storageCaseMatterCode, str, this.TrackReference, 0, sMatter, bReadOnly))
                return 0;
            try
            {
                // After the file is in place, NSIManageHandler.StoreFile is given the track
                // reference when that handler is active. Its returned string is not read and any
                // exception is cleared, so the save still reports success.
                if (NSIManageHandler.bImanageActive)
                {
                    string StoreFile = NSIManageHandler.StoreFile(Conversions.ToString(this.TrackReference));
                }
            }
            catch (Exception ex6)
            {
                ProjectData.SetProjectError(ex6);
                ProjectData.ClearProjectError();
            }
            return this.TrackReference;
        }
        /// <summary>
        /// Stores this item as a new attachment of diary entry nActionID and returns the new track
        /// reference, or 0 on failure. Folder items of Type FOL are registered as a link through an
        /// XML call without copying; other items are resolved with GetDocument, given a fresh track
        /// reference, recorded with ky_NETSPCopyDiaryAttachment and copied with CopyToNewPath, with
        /// up to ten attempts. _status goes to that procedure's Status parameter.
        /// </summary>
        public int SaveAsNewDocument(int nActionID, string _status = "0")
        {
            string sMatterCode = "";
            string sEntireFilePath = "";
            string sFileName = "";
            bool MakeFileReadonly = false;
            DataSet CaseDiaryDetailDataSet = null;
            KHData khdBQN = null;
            // khdBQN is the single connection used for every database call in this method. Each
            // exit below disposes it and sets it to null before returning.
            try
            {
                khdBQN = GarlaZo.NetworkSecurity.GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            try
            {
                // ky_NETCCFetchAllDiary is asked for the one diary entry. When the connection
                // could not be made the call is skipped and the data set stays null, which ends
                // the method below.
                OleDbParameter[] OleDBParameters = new OleDbParameter[1] { new OleDbParameter("ActionID", OleDbType.Integer) }; 
                OleDBParameters[0].Value =  nActionID;
                if (khdBQN != null)
                    CaseDiaryDetailDataSet = khdBQN.FillDataSetWithoutTransaction("[dbo].[ky_NETCCFetchAllDiary]", OleDBParameters, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            bool flag = false;
            // A null data set covers both a failed connection and a failed query; in either case
            // nothing can be stored. A null connection always leaves the data set null, so past
            // this check khdBQN is non-null.
            if (CaseDiaryDetailDataSet == null)
            {
                if (khdBQN != null)
                {
                    try
                    {
                        khdBQN.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khdBQN = null;
                }
                return 0;
            }
            // The nested checks guard each level before indexing, so a missing or empty table is
            // handled like no result rather than throwing.
            if (CaseDiaryDetailDataSet.Tables != null)
                if (CaseDiaryDetailDataSet.Tables.Count > 0)
                    if (CaseDiaryDetailDataSet.Tables[0].Rows != null)
                        if (CaseDiaryDetailDataSet.Tables[0].Rows.Count > 0)
                            flag = true;
            if (!flag)
            {
                try
                {
                    if (CaseDiaryDetailDataSet != null)
                        CaseDiaryDetailDataSet.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                CaseDiaryDetailDataSet = null;
                if (khdBQN != null)
                {
                    try
                    {
                        khdBQN.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khdBQN = null;
                }
                return 0;
            }
            flag = false;
            DataTable dataTable = CaseDiaryDetailDataSet.Tables[0];
            try
            {
                // The matter code comes from the CASECODE column of the first row. A STATUS equal
                // to 1 makes the copy read-only only when Globals.MakeFileReadonlyWhenComplete is
                // set; any other status leaves MakeFileReadonly false.
                sMatterCode = Conversions.ToString(dataTable.Rows[0]["CASECODE"]);
                // ConditionalCompareObjectEqual compares the column with 1 under the Visual Basic
                // runtime's loose rules, so an integer 1, a decimal 1 or the string 1 all match.
                if (Operators.ConditionalCompareObjectEqual(dataTable.Rows[0]["STATUS"], (object)1, false))
                    MakeFileReadonly = Globals.MakeFileReadonlyWhenComplete;
                // flag now means the row was read without error. A missing column or a failed
                // conversion leaves it false, and the method returns 0 after releasing the data
                // set and connection.
                flag = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            // The data set is disposed as soon as the two values are copied out; nothing later in
            // the method reads it.
            dataTable = null;
            try
            {
                CaseDiaryDetailDataSet.Dispose();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            CaseDiaryDetailDataSet = null;
            if (!flag)
            {
                if (khdBQN != null)
                {
                    try
                    {
                        khdBQN.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khdBQN = null;
                }
                return 0;
            }
            sFileName = "";
            
            // Folder items are recorded as a link to FilePath and never copied. The compare is
            // case-sensitive, so only Type exactly FOL takes this branch.
            if (Operators.CompareString(this.Type, "FOL", false) == 0)
            {
                if (string.IsNullOrEmpty(this.FilePath))
                {
                    if (khdBQN != null)
                    {
                        try
                        {
                            khdBQN.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        khdBQN = null;
                    }
                    return 0;
                }
                else
                {
                    // The folder must exist at the time of the call; a missing directory returns 0
                    // without writing anything to the database.
                    if (!GarlaZo.NetworkSecurity.DirectoryExists(FilePath))
                    {
                        if (khdBQN != null)
                        {
                            try
                            {
                                khdBQN.Dispose();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            khdBQN = null;
                        }
                        return 0;
                    }
                    else
                    {
                        if (khdBQN != null)
                        {
                            // The new track reference comes from
                            // spGetNextTrackReferenceInDiaryAttachments and is written into the
                            // XML. This call sits outside any try, so a failure here propagates to
                            // the caller instead of being retried like the file path below.
                            long num = Convert.ToInt64(khdBQN.ExecuteScalar("[dbo].[spGetNextTrackReferenceInDiaryAttachments]", true).ToString());
                            string DictationFile = "";
                            string Document = this.FilePath;
                            // The attachment is described by one CreateDiaryAttachment root
                            // element. SetNamedItem replaces an attribute of the same name, so
                            // each of the thirteen attributes appears once in the XML sent to
                            // ky_NETSPCreateDiaryAttachmentXML.
                            XmlDocument doc_ = new XmlDocument();
                            XmlElement node = doc_.CreateElement("CreateDiaryAttachment");
                            doc_.AppendChild(node);
                            XmlAttribute xmlAttribute = doc_.CreateAttribute("diaryid");
                            xmlAttribute.Value =  nActionID.ToString();
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("trackreference");
                            xmlAttribute.Value = num.ToString();
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("name");
                            xmlAttribute.Value = string.Empty;
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("docname");
                            // For folders the document name is the path prefixed with Link Folder
                            // and a space, and the document attribute holds the bare path, so a
                            // folder D:\Cases\A1 is named Link Folder D:\Cases\A1.
                            xmlAttribute.Value = "Link Folder " + this.FilePath;
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("document");
                            xmlAttribute.Value = Document;
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("type");
                            xmlAttribute.Value = "FOL";
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("docclass");
                            xmlAttribute.Value = "GEN";
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("dateentered");
                            // Both timestamps are the current time passed through
                            // Globals.GetUTCTime and formatted as an eight-digit year, month and
                            // day, a space, then a 24-hour hours:minutes:seconds time.
                            xmlAttribute.Value = Strings.Format(Globals.GetUTCTime(DateTime.Now), "yyyyMMdd HH:mm:ss");
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("enterby");
                            // The entering and last-accessing handler are both the current handler
                            // code from NetworkSecurity.CurrentHandlerCode.
                            xmlAttribute.Value =  GarlaZo.NetworkSecurity.CurrentHandlerCode;
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("lastaccessed");
                            xmlAttribute.Value = Strings.Format(Globals.GetUTCTime(DateTime.Now), "yyyyMMdd HH:mm:ss");
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("lastaccessedby");
                            xmlAttribute.Value =  GarlaZo.NetworkSecurity.CurrentHandlerCode;
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("system");
                            xmlAttribute.Value = "N";
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("dictationfile");
                            xmlAttribute.Value = DictationFile;
                            node.Attributes.SetNamedItem(xmlAttribute);
                            xmlAttribute = doc_.CreateAttribute("source");
                            xmlAttribute.Value = "Capture";
                            node.Attributes.SetNamedItem(xmlAttribute);
                            // The whole XML document travels as one wide-character parameter, its
                            // OuterXml, declared with size -1 rather than a fixed length.
                            OleDbParameter[] OleDBParameters = new OleDbParameter[1] { new OleDbParameter("pXML", OleDbType.VarWChar, -1) }; 
                            OleDBParameters[0].Value =  doc_.OuterXml;
                            DataTable dataTable1 = null;
                            try
                            {
                                dataTable1 = khdBQN.FillDataTable("[dbo].[ky_NETSPCreateDiaryAttachmentXML]", OleDBParameters, true);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            if (dataTable1 != null)
                            {
                                try
                                {
                                    if (dataTable1.Rows != null)
                                        if (dataTable1.Rows.Count > 0)
                                            num = 0L;
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    num = 0L;
                                    ProjectData.ClearProjectError();
                                }
                                finally
                                {
                                    // The finally block disposes the returned table and the
                                    // connection, and nulls khdBQN, whenever a table came back.
                                    if (dataTable1 != null)
                                    {
                                        try
                                        {
                                            dataTable1.Dispose();
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                    }
                                    if (khdBQN != null)
                                    {
                                        try
                                        {
                                            khdBQN.Dispose();
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                        khdBQN = null;
                                    }
                                }
                            }
                            try
                            {
                                khdBQN.Dispose();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            khdBQN = null;
                            // checked makes the narrowing from long to int throw on overflow
                            // instead of wrapping.
                            return checked((int)num);
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
            // GetDocument resolves the source file, fetching a copy through NSIManageHandler when
            // that handler is active, and may overwrite this.FilePath with the path of the fetched
            // copy.
            sEntireFilePath = GetDocument(this, true, ref sFileName);
            if (string.IsNullOrEmpty(sEntireFilePath))
            {
                if (khdBQN != null)
                {
                    try
                    {
                        khdBQN.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khdBQN = null;
                }
                return 0;
            }
            try
            {
                // An exception from the existence check is handled like a missing file: the
                // connection is released and 0 is returned.
                if (!GarlaZo.NetworkSecurity.FileExists(sEntireFilePath))
                {
                    if (khdBQN != null)
                    {
                        try
                        {
                            khdBQN.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        khdBQN = null;
                    }
                    return 0;
                }
            }
            catch (Exception ex2)
            {
                ProjectData.SetProjectError(ex2);
                if (khdBQN != null)
                {
                    try
                    {
                        khdBQN.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khdBQN = null;
                }
                ProjectData.ClearProjectError();
                return 0;
            }
            // FileName and str are computed once, outside the retry loop. FileName supplies the
            // original extension with its dot, and str the upper-cased extension that selects how
            // CopyToNewPath copies.
            int nLastSeparator = sEntireFilePath.LastIndexOf("\\");
            string FileName = nLastSeparator <= -1 ? sEntireFilePath : sEntireFilePath.Substring(nLastSeparator + 1);
            int startIndex = FileName.LastIndexOf(".");
            string str = startIndex <= -1 ? "" : FileName.Substring(startIndex + 1).ToUpper();
            int nNewTrackReference = 0;
            // The loop allows up to 10 attempts, each failure waiting 250 ms, so the worst case is
            // about 2.5 seconds of sleeping. Every failing path decrements the counter and resets
            // nNewTrackReference to 0. A caller only sees non-zero after a successful pass.
            int nAttemptsLeft = 10;
            while (nAttemptsLeft > 0)
            {
                nNewTrackReference = 0;
                try
                {
                    // Each pass asks for a new track reference, so a reference taken by a failed
                    // pass is not reused. Convert.ToInt64 parses the scalar's text and checked
                    // narrows it, so a value above int.MaxValue throws and counts as a failed
                    // pass.
                    nNewTrackReference = checked((int)Convert.ToInt64(khdBQN.ExecuteScalar("[dbo].[spGetNextTrackReferenceInDiaryAttachments]", true).ToString()));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    System.Threading.Thread.Sleep(250);
                    checked
                    {
                        --nAttemptsLeft;
                    }
                    nNewTrackReference = 0;
                    ProjectData.ClearProjectError();
                    continue;
                }
                // The location is resolved on each pass with the new reference, so the
                // {NewTrackRef} placeholder holds this pass's number. An empty template from the
                // lookup arrives here as null, because Strings.Replace returns null for an empty
                // input.
                string sNewPath = GetKeyhouseLocation(sMatterCode, this.DocumentName, nNewTrackReference);
                // A null location is handled like the other failures: wait 250 ms, count the
                // attempt and try again with a new reference.
                if (sNewPath == null)
                {
                    System.Threading.Thread.Sleep(250);
                    checked
                    {
                        --nAttemptsLeft;
                    }
                    nNewTrackReference = 0;
                }
                else
                {
                    // The original extension, with its dot and case as in FileName, is appended to
                    // the resolved path, the same way SaveAsKeyhouseDocument does it.
                    if (!string.IsNullOrEmpty(str))
                    {
                        nLastSeparator = FileName.LastIndexOf(".");
                        if (nLastSeparator > -1)
                            sNewPath += FileName.Substring(nLastSeparator);
                    }
                    // With blob storage there is no share file to clear, so the delete runs only
                    // for share storage. A file that exists but cannot be deleted, or an existence
                    // check that throws, fails the pass.
                    if (!Globals.UseAzureBlobStorage)
                    {
                        try
                        {
                            if (GarlaZo.NetworkSecurity.FileExists(sNewPath))
                            {
                                try
                                {
                                    GarlaZo.NetworkSecurity.DeleteFileHard(sNewPath);
                                }
                                catch (Exception ex3)
                                {
                                    ProjectData.SetProjectError(ex3);
                                    System.Threading.Thread.Sleep(250);
                                    checked
                                    {
                                        --nAttemptsLeft;
                                    }
                                    nNewTrackReference = 0;
                                    ProjectData.ClearProjectError();
                                    continue;
                                }
                            }
                        }
                        catch (Exception ex4)
                        {
                            ProjectData.SetProjectError(ex4);
                            System.Threading.Thread.Sleep(250);
                            checked
                            {
                                --nAttemptsLeft;
                            }
                            nNewTrackReference = 0;
                            ProjectData.ClearProjectError();
                            continue;
                        }
                    }
                    
                    try
                    {
                        if (khdBQN != null)
                        {
                            // The six parameters link the source TrackReference to diary
                            // nActionID, the new reference and the new path, along with the
                            // current handler code and _status. NewLocation is declared as up to
                            // 255 characters, Handler up to 10 and Status up to 5.
                            OleDbParameter[] OleDBParameters = new OleDbParameter[6] { new OleDbParameter("TrackReference", OleDbType.Integer), new OleDbParameter("NewDiaryID", OleDbType.Integer), new OleDbParameter("NewTrackReference", OleDbType.Integer), new OleDbParameter("NewLocation", OleDbType.VarChar, 255),new OleDbParameter("Handler", OleDbType.VarChar, 10), new OleDbParameter("Status", OleDbType.VarChar, 5) }; 
                            OleDBParameters[0].Value =  TrackReference;
                            OleDBParameters[1].Value =  nActionID;
                            OleDBParameters[2].Value =  nNewTrackReference;
                            OleDBParameters[3].Value =  sNewPath;
                            OleDBParameters[4].Value =  GarlaZo.NetworkSecurity.CurrentHandlerCode;
                            OleDBParameters[5].Value =  _status;
                            // The database row is created before the file is copied, so a failed
                            // copy has to remove that row again before the next attempt.
                            if (khdBQN.ExecuteNonQuery("[dbo].[ky_NETSPCopyDiaryAttachment]", OleDBParameters, true) > 0)
                            {
                                // The copy uses MakeFileReadonly from the diary status and
                                // sMatterCode from the diary row, not this item's MatterCode.
                                if (!CopyToNewPath(sEntireFilePath, sNewPath, str, nNewTrackReference, 0, sMatterCode, MakeFileReadonly))
                                {                                  
                                    System.Threading.Thread.Sleep(250);
                                    checked
                                    {
                                        --nAttemptsLeft;
                                    }
                                    // ky_NETAADeleteAttachments removes the row just created for
                                    // the failed copy so the next pass starts clean with a fresh
                                    // reference. If this call throws, the outer handler counts a
                                    // second attempt for the same pass, because the counter was
                                    // already decremented above.
                                    OleDbParameter[] OleDbParameters = new OleDbParameter[1] { new OleDbParameter("@TRACKREFERENCE", nNewTrackReference) }; 
                                    khdBQN.ExecuteNonQuery("[dbo].[ky_NETAADeleteAttachments]", OleDbParameters, true);
                                    nNewTrackReference = 0;
                                    continue;
                                }
                            }
                            else
                            {
                                // When the procedure reports no rows, any file at the new path is
                                // removed and the loop retries, whether or not that delete
                                // succeeds.
                                try
                                {
                                    GarlaZo.NetworkSecurity.DeleteFileHard(sNewPath);
                                }
                                catch (Exception ex3)
                                {
                                    ProjectData.SetProjectError(ex3);
                                    ProjectData.ClearProjectError();
                                }
                                System.Threading.Thread.Sleep(250);
                                checked
                                {
                                    --nAttemptsLeft;
                                }
                                nNewTrackReference = 0;
                                continue;
                            }
                            try
                            {
                                // NSIManageHandler.StoreFile is told about the new reference only
                                // after both the row and the copy exist. A failure there is
                                // cleared and does not undo the save.
                                if (NSIManageHandler.bImanageActive)
                                {
                                    string StoreFile = NSIManageHandler.StoreFile(Conversions.ToString(nNewTrackReference));
                                }
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            // Success leaves the loop with nNewTrackReference holding the new track reference.
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other exception in this block, for example from
                        // ky_NETSPCopyDiaryAttachment, costs one attempt after a 250 ms wait, and
                        // the loop continues with a new reference.
                        ProjectData.SetProjectError(ex);
                        System.Threading.Thread.Sleep(250);
                        checked
                        {
                            --nAttemptsLeft;
                        }
                        nNewTrackReference = 0;
                        ProjectData.ClearProjectError();
                    }
                }
            }
            // After ten failed passes nNewTrackReference is 0, so the method returns 0. The
            // connection is released on every route out of the loop.
            if (khdBQN != null)
            {
                try
                {
                    khdBQN.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                khdBQN = null;
            }
            return nNewTrackReference;
        }
        /// <summary>
        /// Copies sOldPath to sNewPath, or into blob storage when that is enabled and nTrackRef is
        /// non-zero, and reports success. sExtension is expected upper case without a dot: DOC,
        /// DOCX and RTF go through Word, XLS and XLSX through Excel, PPT and PPTX through
        /// PowerPoint to stamp nTrackRef and sMatter into custom properties, and anything else is
        /// copied as is. nTrackRef 0 means an untracked move or copy to sNewPath.
        /// </summary>
        public static bool CopyToNewPath(
          string sOldPath,
          string sNewPath,
          string sExtension,
          int nTrackRef,
          int nVersionNumber,
          string sMatter,
          bool bReadOnly)
        {
            bool b1 = false;
            bool bCopied = false;
            Exception EX = null;
            // The target is normalised by Globals.GetUNCPath before any check or copy, so every
            // later step uses the converted path.
            sNewPath = GarlaZo.Globals.GetUNCPath(sNewPath);
            // Because | binds tighter than &&, this reads: (nTrackRef is 0, or blob storage is
            // off) and the target folder cannot be checked or created. With blob storage on and a
            // non-zero reference, Globals.CheckAndCreatePath is not called, since the blob
            // overload of FileCopy below does not use sNewPath.
            if (nTrackRef == 0 | !Globals.UseAzureBlobStorage && !Globals.CheckAndCreatePath(sNewPath))
            {
                return false;
            }
            // An UpdateDocFieldsOnCopy setting of exactly N turns off all Office automation: every
            // file type is copied unchanged and the method returns from this block.
            if (Operators.CompareString(SharedProc.GetConfigurationSetting("UpdateDocFieldsOnCopy"), "N", false) == 0)
            {
                try
                {
                    if (nTrackRef == 0)
                    {
                        // Untracked copies use LargeFileCopy and are then marked read-only when
                        // bReadOnly is set; a failure to set the attribute is ignored.
                        GarlaZo.NetworkSecurity.LargeFileCopy(sOldPath, sNewPath);
                        if (bReadOnly)
                        {
                            try
                            {
                                GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                        }
                    }
                    else
                    {
                        // A version of 0 becomes 1 on this path only, before it reaches the blob
                        // overload of FileCopy.
                        if (nVersionNumber == 0)
                            nVersionNumber = 1;
                        try
                        {
                            if (!Globals.UseAzureBlobStorage)
                            {
                                // bCopied is set before the local copy, so a FileCopy that throws
                                // is reset to false by the catch below, while one that returns
                                // leaves it true.
                                bCopied = true;
                                NetworkSecurity.FileCopy(sOldPath, sNewPath);
                                try
                                {
                                    // Setting the attributes to Normal clears any ReadOnly flag
                                    // the new file carries; a failure to do so is ignored.
                                    File.SetAttributes(sNewPath, FileAttributes.Normal);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                            }
                            else
                                GarlaZo.NetworkSecurity.FileCopy(sOldPath, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            bCopied = false;
                            ProjectData.ClearProjectError();
                        }
                        // The blob overload reports success through bCopied and its error through EX.
                        // EX is null after a plain local failure, so the log entry may carry no
                        // exception.
                        if (!bCopied)
                        {
                            NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", "Copy, no update");
                            return false;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception exception = ex2;
                    NetworkSecurity.DoLogDebugError(exception, "DocItem.CopyToNewPath", "Copy, no update");
                    ProjectData.ClearProjectError();
                    return false;
                }
                return true;
            }
            // sStep names the stage in progress and is passed to DoLogDebugError, so a logged
            // failure shows how far the automation got.
            string sStep = "";            
            // The switch compares sExtension case-sensitively, so a lower-case docx reaches the
            // default plain copy.
            switch (sExtension)
            {
                case "DOC":
                case "DOCX":
                case "RTF":
                    Microsoft.Office.Interop.Word.Application oWordApp = null;
                    Documents oWordDocuments = null;
                    Microsoft.Office.Interop.Word.Document oDocW = null;
                    // The temporary file is named from the current tick count plus the extension,
                    // for example 638400000000000000.DOCX inside Globals.EvlavelTempFolderPath.
                    string sTempWordFile = Path.Combine(GarlaZo.Globals.EvlavelTempFolderPath, DateTime.Now.Ticks.ToString() + "." + sExtension);
                    try
                    {
                        sStep = "launch word";
                        // The COM class is created from its class id and cast to the Word
                        // Application interface. Each object taken from it is released with
                        // Marshal.ReleaseComObject later, so no reference keeps the instance alive
                        // after Quit.
                        oWordApp = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));
                        sStep = "get documents object";
                        oWordDocuments = oWordApp.Documents;
                        sStep = "open original document";
                        // Open takes sixteen by-reference arguments. Every one but FileName is
                        // Missing.Value, so Word applies its own defaults for them.
                        object FileName = sOldPath;
                        object ConfirmConversions = Missing.Value;
                        object ReadOnly = Missing.Value;
                        object AddToRecentFiles = Missing.Value;
                        object PasswordDocument = Missing.Value;
                        object PasswordTemplate = Missing.Value;
                        object Revert = Missing.Value;
                        object WritePasswordDocument = Missing.Value;
                        object WritePasswordTemplate = Missing.Value;
                        object Format = Missing.Value;
                        object Encoding = Missing.Value;
                        object Visible = Missing.Value;
                        object OpenAndRepair = Missing.Value;
                        object DocumentDirection = Missing.Value;
                        object NoEncodingDialog = Missing.Value;
                        object XMLTransform = Missing.Value;
                        oDocW = oWordDocuments.Open(ref FileName, ref ConfirmConversions, ref ReadOnly, ref AddToRecentFiles, ref PasswordDocument, ref PasswordTemplate, ref Revert, ref WritePasswordDocument, ref WritePasswordTemplate, ref Format, ref Encoding, ref Visible, ref OpenAndRepair, ref DocumentDirection, ref NoEncodingDialog, ref XMLTransform);
                        // FileName is passed by reference, so sOldPath is read back from it after
                        // Open. The fallback copy further down copies from this value.
                        sOldPath = Conversions.ToString(FileName);
                        sStep = "save keyhouse properties";
                        // The properties are always written with version 1, whatever
                        // nVersionNumber holds. UpdateDocFields then refreshes fields in every
                        // story before the document is saved.
                        GarlaZo.NSDocItem.SaveKeyhouseProperties(oDocW, GarlaZo.Globals.SiteGuid, nTrackRef, sMatter, 1);
                        sStep = "update document fields";
                        GarlaZo.NSDocItem.UpdateDocFields(oDocW);
                        sStep = "save to new location";
                        // The document is saved to the temporary file, not to sNewPath, so the
                        // file at sOldPath is not written. SaveAs also takes sixteen by-reference
                        // arguments, left at their defaults apart from the path.
                        object oFullFilePath = sTempWordFile;
                        object oFileFormat = Missing.Value;
                        object oLockComments = Missing.Value;
                        object oPassword = Missing.Value;
                        object oAddToRecentFiles = Missing.Value;
                        object oWritePassword = Missing.Value;
                        object oReadOnlyRecommended = Missing.Value;
                        object oEmbedTrueTypeFonts = Missing.Value;
                        object oSaveNativePictureFormat = Missing.Value;
                        object oSaveFormsData = Missing.Value;
                        object oSaveAsAOCELetter = Missing.Value;
                        object oEncoding = Missing.Value;
                        object oInsertLineBreaks = Missing.Value;
                        object oAllowSubstitutions = Missing.Value;
                        object oLineEnding = Missing.Value;
                        object oAddBiDiMarks = Missing.Value;
                        ((Microsoft.Office.Interop.Word._Document)oDocW).SaveAs(ref oFullFilePath, ref oFileFormat, ref oLockComments, ref oPassword, ref oAddToRecentFiles, ref oWritePassword, ref oReadOnlyRecommended, ref oEmbedTrueTypeFonts, ref oSaveNativePictureFormat, ref oSaveFormsData, ref oSaveAsAOCELetter, ref oEncoding, ref oInsertLineBreaks, ref oAllowSubstitutions, ref oLineEnding, ref oAddBiDiMarks);
                        // The path is read back from the by-reference argument, so later steps
                        // move, copy or delete the file that was actually written.
                        sTempWordFile = Conversions.ToString(oFullFilePath);
                        sStep = "close document";
                        // Close passes SaveChanges false, so Word does not save again after
                        // SaveAs.
                        object SaveChanges = false;
                        object OriginalFormat = Missing.Value;
                        object RouteDocument = Missing.Value;
                        ((Microsoft.Office.Interop.Word._Document)oDocW).Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
                        // The collection and document are released before Quit and the application
                        // after it; then all references are nulled and GC.Collect runs, so the
                        // runtime wrappers let go of Word before the temporary file is moved or
                        // copied.
                        sStep = "marshal release docs";
                        Marshal.ReleaseComObject(oWordDocuments);
                        sStep = "marshal release doc";
                        Marshal.ReleaseComObject(oDocW);
                        sStep = "quit application";
                        object SaveChanges1 = false;
                        object OriginalFormat1 = Missing.Value;
                        object RouteDocument1 = Missing.Value;
                        ((Microsoft.Office.Interop.Word._Application)oWordApp).Quit(ref SaveChanges1, ref OriginalFormat1, ref RouteDocument1);
                        sStep = "marshal release app";
                        Marshal.ReleaseComObject(oWordApp);
                        oWordDocuments = null;
                        oDocW = null;
                        oWordApp = null;
                        GC.Collect();
                        // With nTrackRef 0 the temporary file is moved into place, so it needs no
                        // deletion. A tracked copy is copied locally or to blob storage and the
                        // temporary file is deleted below.
                        if (nTrackRef == 0)
                        {
                            GarlaZo.NetworkSecurity.FileMove(sTempWordFile, sNewPath);
                            if (bReadOnly)
                            {
                                try
                                {
                                    GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                            }
                        }
                        else
                        {
                            // The local copy sets bCopied only after FileCopy returns, while the
                            // blob overload sets bCopied and EX itself. A throw from either lands
                            // in the catch and forces bCopied false.
                            try
                            {
                                if (!Globals.UseAzureBlobStorage)
                                {
                                    NetworkSecurity.FileCopy(sTempWordFile, sNewPath);
                                    if (bReadOnly)
                                    {
                                        try
                                        {
                                            GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                    }
                                    bCopied = true;
                                }
                                else
                                    GarlaZo.NetworkSecurity.FileCopy(sTempWordFile, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                bCopied = false;
                                ProjectData.ClearProjectError();
                            }
                            // The temporary file is deleted whether or not the copy succeeded, and
                            // before the result is checked.
                            try
                            {
                                if (GarlaZo.NetworkSecurity.FileExists(sTempWordFile))
                                    GarlaZo.NetworkSecurity.DeleteFileHard(sTempWordFile);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            // A failed copy of a successfully edited file returns false here. The
                            // plain fallback below is reached only when the Word automation itself
                            // throws.
                            if (!bCopied)
                            {
                                GC.Collect();
                                GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                return false;
                            }
                        }
                        // b1 records that the automated route finished. It stays false whenever
                        // the try block throws, which triggers the plain copy fallback.
                        b1 = true;
                    }
                    catch (Exception ex3)
                    {
                        // The failure is logged with the stage reached. Then each COM object that
                        // was created is closed or quit and released in its own try, so one
                        // failing cleanup call does not leave the rest unreleased.
                        ProjectData.SetProjectError(ex3);
                        Exception original = ex3;
                        GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", sStep);
                        if (oDocW != null)
                        {
                            try
                            {
                                object SaveChanges = false;
                                object OriginalFormat = Missing.Value;
                                object RouteDocument = Missing.Value;
                                ((Microsoft.Office.Interop.Word._Document)oDocW).Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                Marshal.ReleaseComObject(oDocW);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oDocW = null;
                        }
                        if (oWordDocuments != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(oWordDocuments);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oWordDocuments = null;
                        }
                        if (oWordApp != null)
                        {
                            try
                            {
                                object SaveChanges = false;
                                object OriginalFormat = Missing.Value;
                                object RouteDocument = Missing.Value;
                                ((Microsoft.Office.Interop.Word._Application)oWordApp).Quit(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                Marshal.ReleaseComObject(oWordApp);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oWordApp = null;
                        }
                        // The temporary file may already exist if SaveAs finished before the
                        // failure, so it is deleted here as well.
                        try
                        {
                            if (GarlaZo.NetworkSecurity.FileExists(sTempWordFile))
                                GarlaZo.NetworkSecurity.DeleteFileHard(sTempWordFile);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        ProjectData.ClearProjectError();
                    }
                    GC.Collect();
                    // The fallback copies the original file without stamping properties, under the
                    // same untracked, share and blob rules as the main path, and returns false
                    // only when that copy also fails. sStep changes first, so a fallback failure
                    // is logged with its own label.
                    if (!b1)
                    {
                        try
                        {
                            sStep = "Try OS copy after Word open and save fail";
                            if (nTrackRef == 0)
                            {
                                GarlaZo.NetworkSecurity.LargeFileCopy(sOldPath, sNewPath);
                                if (bReadOnly)
                                {
                                    try
                                    {
                                        GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                    }
                                    catch (Exception ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        ProjectData.ClearProjectError();
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    if (!Globals.UseAzureBlobStorage)
                                    {
                                        NetworkSecurity.FileCopy(sOldPath, sNewPath);
                                        if (bReadOnly)
                                        {
                                            try
                                            {
                                                GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                            }
                                            catch (Exception ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                ProjectData.ClearProjectError();
                                            }
                                        }
                                        bCopied = true;
                                    }
                                    else
                                        GarlaZo.NetworkSecurity.FileCopy(sOldPath, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    bCopied = false;
                                    ProjectData.ClearProjectError();
                                }
                                if (!bCopied)
                                {
                                    GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                    return false;
                                }
                            }
                        }
                        catch (Exception ex4)
                        {
                            ProjectData.SetProjectError(ex4);
                            Exception original = ex4;
                            // An exception in the untracked fallback is logged with a fixed label
                            // instead of sStep.
                            GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", "Copy, no update");
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }
                    
                    // Reaching break means either the automated route or the fallback succeeded,
                    // so execution continues to the final return true.
                    break;

                case "XLS":
                case "XLSX":
                    Microsoft.Office.Interop.Excel.Application oExcelApp = null;
                    Workbooks oExcelWorkbooks = null;
                    Workbook workbook = null;
                    // Same tick-count naming as the Word branch, in the same temporary folder.
                    string sTempExcelFile = Path.Combine(GarlaZo.Globals.EvlavelTempFolderPath, DateTime.Now.Ticks.ToString() + "." + sExtension);
                    try
                    {
                        sStep = "Open and save Excel";
                        // Excel is created from its class id like Word. After the save, objects
                        // are released in reverse order of acquisition: workbook, collection, then
                        // the application after Quit.
                        oExcelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                        sStep = "Get Workbooks";
                        oExcelWorkbooks = oExcelApp.Workbooks;
                        sStep = "Open Workbook";
                        // Every optional argument is missing, so Excel applies its own defaults.
                        // sOldPath is passed by value here, so it is not read back as in the Word
                        // branch.
                        workbook = oExcelWorkbooks.Open(sOldPath, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        // Workbooks only get their custom properties stamped; there is no field
                        // update step as there is for Word documents.
                        GarlaZo.NSDocItem.SaveKeyhouseProperties(workbook, GarlaZo.Globals.SiteGuid, nTrackRef, sMatter, 1);
                        // SaveAs writes the stamped workbook to the temporary file with access
                        // mode xlNoChange, leaving the original untouched, and Close with false
                        // prevents a second save.
                        workbook.SaveAs(sTempExcelFile, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        workbook.Close(false, Missing.Value, Missing.Value);
                        Marshal.ReleaseComObject(workbook);
                        Marshal.ReleaseComObject(oExcelWorkbooks);
                        oExcelApp.Quit();
                        Marshal.ReleaseComObject(oExcelApp);
                        workbook = null;
                        oExcelWorkbooks = null;
                        oExcelApp = null;
                        GC.Collect();
                        if (nTrackRef == 0)
                        {
                            GarlaZo.NetworkSecurity.FileMove(sTempExcelFile, sNewPath);
                            if (bReadOnly)
                            {
                                try
                                {
                                    GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                if (!Globals.UseAzureBlobStorage)
                                {
                                    NetworkSecurity.FileCopy(sTempExcelFile, sNewPath);
                                    if (bReadOnly)
                                    {
                                        try
                                        {
                                            GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                    }
                                    bCopied = true;
                                }
                                else
                                    GarlaZo.NetworkSecurity.FileCopy(sTempExcelFile, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                bCopied = false;
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                if (GarlaZo.NetworkSecurity.FileExists(sTempExcelFile))
                                    GarlaZo.NetworkSecurity.DeleteFileHard(sTempExcelFile);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            if (!bCopied)
                            {
                                GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                return false;
                            }
                        }
                        // Same meaning as in the Word branch: the automated route finished, so the
                        // fallback below is skipped.
                        b1 = true;
                    }
                    catch (Exception ex5)
                    {
                        ProjectData.SetProjectError(ex5);
                        Exception original = ex5;
                        // The failure is logged with the Excel stage reached, then each object
                        // that exists is closed or quit and released separately, and the temporary
                        // file is removed.
                        GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", sStep);
                        if (workbook != null)
                        {
                            try
                            {
                                workbook.Close(false, Missing.Value, Missing.Value);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                Marshal.ReleaseComObject(workbook);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            workbook = null;
                        }
                        if (oExcelWorkbooks != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(oExcelWorkbooks);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oExcelWorkbooks = null;
                        }
                        if (oExcelApp != null)
                        {
                            try
                            {
                                oExcelApp.Quit();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                Marshal.ReleaseComObject(oExcelApp);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oExcelApp = null;
                        }
                        try
                        {
                            if (GarlaZo.NetworkSecurity.FileExists(sTempExcelFile))
                                GarlaZo.NetworkSecurity.DeleteFileHard(sTempExcelFile);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        ProjectData.ClearProjectError();
                    }
                    GC.Collect();
                    // As with Word, the plain copy runs only when the automation above threw; a
                    // failed copy of the saved workbook has already returned false.
                    if (!b1)
                    {
                        try
                        {
                            sStep = "Copy Excel after open and save fail";
                            if (nTrackRef == 0)
                            {
                                GarlaZo.NetworkSecurity.LargeFileCopy(sOldPath, sNewPath);
                                if (bReadOnly)
                                {
                                    try
                                    {
                                        GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                    }
                                    catch (Exception ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        ProjectData.ClearProjectError();
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    if (!Globals.UseAzureBlobStorage)
                                    {
                                        NetworkSecurity.FileCopy(sOldPath, sNewPath);
                                        if (bReadOnly)
                                        {
                                            try
                                            {
                                                GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                            }
                                            catch (Exception ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                ProjectData.ClearProjectError();
                                            }
                                        }
                                        bCopied = true;
                                    }
                                    else
                                        GarlaZo.NetworkSecurity.FileCopy(sOldPath, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    bCopied = false;
                                    ProjectData.ClearProjectError();
                                }
                                if (!bCopied)
                                {
                                    GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                    return false;
                                }
                            }
                        }
                        catch (Exception ex6)
                        {
                            ProjectData.SetProjectError(ex6);
                            Exception original = ex6;
                            GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", sStep);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }
                    
                    break;

                case "PPT":
                case "PPTX":
                    // sStep is set once before the automation starts, so any failure in this
                    // branch is logged with this label until the fallback replaces it.
                    sStep = "open and save powerpoint";
                    Microsoft.Office.Interop.PowerPoint.Application oPowerPointApp = null;
                    Presentations oPowerPointPresentations = null;
                    Presentation presentation1 = null;
                    string sTempPresentationFile = Path.Combine(GarlaZo.Globals.EvlavelTempFolderPath, DateTime.Now.Ticks.ToString() + "." + sExtension);
                    try
                    {
                        // PowerPoint is created from its class id like the other two, and its
                        // objects are released in reverse order after the save.
                        oPowerPointApp = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B")));
                        oPowerPointPresentations = oPowerPointApp.Presentations;
                        // Open is called with ReadOnly, Untitled and WithWindow all false, so the
                        // presentation stays editable in memory and no window is shown while the
                        // properties are stamped.
                        presentation1 = oPowerPointPresentations.Open(sOldPath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                        GarlaZo.NSDocItem.SaveKeyhouseProperties(presentation1, GarlaZo.Globals.SiteGuid, nTrackRef, sMatter, 1);
                        // SaveAs writes the default format to the temporary file. The third
                        // argument is EmbedTrueTypeFonts, passed as msoTriStateMixed.
                        presentation1.SaveAs(sTempPresentationFile, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                        presentation1.Close();
                        Marshal.ReleaseComObject(presentation1);
                        Marshal.ReleaseComObject(oPowerPointPresentations);
                        oPowerPointApp.Quit();
                        Marshal.ReleaseComObject(oPowerPointApp);
                        oPowerPointPresentations = null;
                        presentation1 = null;
                        oPowerPointApp = null;
                        GC.Collect();
                        if (nTrackRef == 0)
                        {
                            // Untracked copies move the temporary file into place and apply
                            // bReadOnly, as in the Word and Excel branches.
                            GarlaZo.NetworkSecurity.FileMove(sTempPresentationFile, sNewPath);
                            if (bReadOnly)
                            {
                                try
                                {
                                    GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                if (!Globals.UseAzureBlobStorage)
                                {
                                    NetworkSecurity.FileCopy(sTempPresentationFile, sNewPath);
                                    if (bReadOnly)
                                    {
                                        try
                                        {
                                            GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                    }
                                    bCopied = true;
                                }
                                else
                                    GarlaZo.NetworkSecurity.FileCopy(sTempPresentationFile, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                bCopied = false;
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                if (GarlaZo.NetworkSecurity.FileExists(sTempPresentationFile))
                                    GarlaZo.NetworkSecurity.DeleteFileHard(sTempPresentationFile);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            if (!bCopied)
                            {
                                GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                return false;
                            }
                        }
                        b1 = true;
                    }
                    catch (Exception ex7)
                    {
                        ProjectData.SetProjectError(ex7);
                        Exception original = ex7;
                        // The failure is logged, then the presentation is closed and every created
                        // object released in its own try, and the temporary file is removed.
                        GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", sStep);
                        if (presentation1 != null)
                        {
                            try
                            {
                                presentation1.Close();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                Marshal.ReleaseComObject(presentation1);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            presentation1 = null;
                        }
                        if (oPowerPointPresentations != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(oPowerPointPresentations);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oPowerPointPresentations = null;
                        }
                        if (oPowerPointApp != null)
                        {
                            try
                            {
                                oPowerPointApp.Quit();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            try
                            {
                                Marshal.ReleaseComObject(oPowerPointApp);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            oPowerPointApp = null;
                        }
                        try
                        {
                            if (GarlaZo.NetworkSecurity.FileExists(sTempPresentationFile))
                                GarlaZo.NetworkSecurity.DeleteFileHard(sTempPresentationFile);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        ProjectData.ClearProjectError();
                    }
                    GC.Collect();
                    // The fallback again runs only when the automation threw, copying the
                    // unmodified original.
                    if (!b1)
                    {
                        try
                        {
                            sStep = "copy OS after open save powerpoint fail";
                            if (nTrackRef == 0)
                            {
                                GarlaZo.NetworkSecurity.LargeFileCopy(sOldPath, sNewPath);
                                if (bReadOnly)
                                {
                                    try
                                    {
                                        GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                    }
                                    catch (Exception ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        ProjectData.ClearProjectError();
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    if (!Globals.UseAzureBlobStorage)
                                    {
                                        NetworkSecurity.FileCopy(sOldPath, sNewPath);
                                        if (bReadOnly)
                                        {
                                            try
                                            {
                                                GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                            }
                                            catch (Exception ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                ProjectData.ClearProjectError();
                                            }
                                        }
                                        bCopied = true;
                                    }
                                    else
                                        GarlaZo.NetworkSecurity.FileCopy(sOldPath, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    bCopied = false;
                                    ProjectData.ClearProjectError();
                                }
                                if (!bCopied)
                                {
                                    GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                    return false;
                                }
                            }
                        }
                        catch (Exception ex8)
                        {
                            ProjectData.SetProjectError(ex8);
                            Exception original = ex8;
                            GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", sStep);
                            ProjectData.ClearProjectError();
                            return false;
                        }
                    }
                    
                    break;

                // All other extensions, including an empty one, are copied without opening:
                // LargeFileCopy for untracked items, otherwise a share copy or the blob overload.
                // bReadOnly is applied to both share copies.
                default:
                    try
                    {
                        sStep = "OS copy for non-office doc";
                        if (nTrackRef == 0)
                        {
                            GarlaZo.NetworkSecurity.LargeFileCopy(sOldPath, sNewPath);
                            if (bReadOnly)
                            {
                                try
                                {
                                    GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                if (!Globals.UseAzureBlobStorage)
                                {
                                    NetworkSecurity.FileCopy(sOldPath, sNewPath);
                                    if (bReadOnly)
                                    {
                                        try
                                        {
                                            GarlaZo.NetworkSecurity.FileSetAttributes(sNewPath, FileAttributes.ReadOnly);
                                        }
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                    }
                                    bCopied = true;
                                }
                                else
                                    GarlaZo.NetworkSecurity.FileCopy(sOldPath, nTrackRef, nVersionNumber, ref bCopied, ref EX);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                bCopied = false;
                                ProjectData.ClearProjectError();
                            }
                            if (!bCopied)
                            {
                                GarlaZo.NetworkSecurity.DoLogDebugError(EX, "DocItem.CopyToNewPath", sStep);
                                return false;
                            }
                        }
                    }
                    catch (Exception ex9)
                    {
                        ProjectData.SetProjectError(ex9);
                        Exception original = ex9;
                        GarlaZo.NetworkSecurity.DoLogDebugError(original, "DocItem.CopyToNewPath", sStep);
                        ProjectData.ClearProjectError();
                        return false;
                    }
                    break;
            }
            // true is reached only through a break from a case whose copy did not report failure.
            return true;
        }
        /// <summary>
        /// Returns a local path to oDoc's file that exists, or an empty string with any message in
        /// ErrorString. When NSIManageHandler is active it first gets the document id, storing the
        /// file to obtain one if needed, and downloads or checks out a copy into msTempFolder,
        /// writing that copy's path into oDoc.FilePath. bForPreview forces a plain download even
        /// for an editable document.
        /// </summary>
        private static string GetDocument(NSDocItem oDoc, bool bForPreview, ref string ErrorString)
        {
            ErrorString = string.Empty;
            string ImanageFileName;
            
            if (NSIManageHandler.bImanageActive)
            {
                string MatterID = string.Empty;
                // The matter check runs only when oDoc has a MatterCode. An unlinked matter stops
                // here with a message built from Globals.MatterLabel, and nothing is downloaded.
                if (!string.IsNullOrEmpty(oDoc.MatterCode))
                    if (!NSIManageHandler.CheckImanageMatter(oDoc.MatterCode, ref MatterID))
                    {
                        ErrorString = "Cannot proceed. This " + GarlaZo.Globals.MatterLabel + " was not correctly linked to IManage";
                        return string.Empty;
                    }
                try
                {
                    ImanageFileName = oDoc.IMDocID;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                    return "";
                }
                // CompareString treats a null IMDocID as equal to the empty string, so a document
                // with no id but a track reference above 0 is stored through StoreFile, and the
                // returned value is used as the id from here on.
                if (Operators.CompareString(ImanageFileName, "", false) == 0 && oDoc.TrackReference > 0)
                    ImanageFileName = NSIManageHandler.StoreFile(oDoc.TrackReference.ToString());
            }
            else
            {
                // Without the handler no id is used, so the source is oDoc.FilePath as it stands.
                ImanageFileName = "";
            }
            // A non-empty id means the file is fetched. The temporary folder is created once by
            // Globals.CreateATempFolder and kept in the static field for every later fetch.
            if (Operators.CompareString(ImanageFileName, "", false) != 0)
            {
                if (string.IsNullOrEmpty(msTempFolder ))
                   msTempFolder = GarlaZo.Globals.CreateATempFolder(false);
                // The non-short-circuit | evaluates IsReadOnly even when bForPreview is true.
                // Either condition selects a plain download instead of a checkout.
                if (oDoc.IsReadOnly | bForPreview)
                {
                    try
                    {
                        ImanageFileName = NSIManageHandler.GetIMDocument(ImanageFileName, msTempFolder);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ImanageFileName = "";
                        ProjectData.ClearProjectError();
                    }
                }
                else
                {
                    try
                    {
                        // A checkout that throws falls back to a plain download, so the caller
                        // still gets a copy to read; only when both fail is the name cleared.
                        ImanageFileName = NSIManageHandler.CheckoutDocument(ImanageFileName, msTempFolder);
                    }
                    catch (Exception ex1)
                    {
                        ProjectData.SetProjectError(ex1);
                        try
                        {
                            ImanageFileName = NSIManageHandler.GetIMDocument(ImanageFileName, msTempFolder);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ImanageFileName = "";
                            ProjectData.ClearProjectError();
                        }
                        ProjectData.ClearProjectError();
                    }
                }
                // The fetched path, or an empty string after a failed fetch, replaces
                // oDoc.FilePath. The fallback just below reads this same value, so after a failed
                // fetch it also finds an empty path.
                oDoc.FilePath = ImanageFileName;
            }
            // When no id was involved, oDoc.FilePath is used as the source. An empty path ends the
            // method with an empty result and ErrorString left empty.
            if (string.IsNullOrEmpty(ImanageFileName))
            {
                try
                {
                    ImanageFileName = oDoc.FilePath;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                    return "";
                }
                if (Operators.CompareString(ImanageFileName, "", false) == 0)
                    return "";
            }
            if (!string.IsNullOrEmpty(ImanageFileName))
            {
                try
                {
                    // NetworkSecurity.FileExists may fill ErrorString. For a missing file the path
                    // is appended after two line breaks, so the message names the file that was
                    // looked for.
                    if (GarlaZo.NetworkSecurity.FileExists(ImanageFileName, ref ErrorString))
                        return ImanageFileName;                   
                    ErrorString = ErrorString + "\r\n\r\n" + ImanageFileName;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            return "";                  
        }
        /// <summary>
        /// Fills the template from the one-argument overload. {DocumentName} becomes the name after
        /// Globals.MakeFilePathEvenSafer and {NewTrackRef} the reference, both replaced
        /// case-sensitively, so template S:\Docs\0005\{DocumentName}_{NewTrackRef} with Letter and
        /// 55 gives S:\Docs\0005\Letter_55. An empty template yields null, because Strings.Replace
        /// returns null for an empty input; callers test for null or empty.
        /// </summary>
        public static string GetKeyhouseLocation(
          string sMatter,
          string sDocumentName,
          int nTrackReference)
        {
            string keyhouseLocation = Conversions.ToString(GetKeyhouseLocation(sMatter));
            string str = Strings.Replace(keyhouseLocation,
                                         "{DocumentName}",
                                         GarlaZo.Globals.MakeFilePathEvenSafer(sDocumentName),
                                         Compare: CompareMethod.Binary);
            return Strings.Replace(str,
                                   "{NewTrackRef}",
                                   nTrackReference.ToString(),
                                   Compare: CompareMethod.Binary);
        }
        /// <summary>
        /// Builds the storage folder for a matter from the ky_NETGetCaseFolders row and returns a
        /// path template ending in placeholders. It returns an empty string when no row comes back,
        /// the storage method is neither D nor C, or a needed folder cannot be created. The
        /// declared type is object, but each return is a string.
        /// </summary>
        public static object GetKeyhouseLocation(string sMatter)
        {
            string SCWPFolder = "";
            string UNCSCWPFolder = "";
            string ClientFolder = "";
            string UNCClientFolder = "";
            string DocumentFolder = "";
            string UNCDocumentFolder = "";
            string StorageMethod = "";
            string normalStorageLocation = "";
            string caseMatterCodeAndClientCode = "";
            // Matter is sent as up to 20 characters and the naming method as a single character
            // taken from Globals.DocumentNamingMethod.
            OleDbParameter[] OleDBParameters = new OleDbParameter[2] { new OleDbParameter("Matter", OleDbType.VarChar, 20), new OleDbParameter("documentnamingmethod", OleDbType.VarChar, 1) }; 
            OleDBParameters[0].Value =  sMatter;
            OleDBParameters[1].Value =  GarlaZo.Globals.DocumentNamingMethod;
            KHData khData = null;
            try
            {
                khData = GarlaZo.NetworkSecurity.GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            DataSet dataSet = null;
            bool flag = false;
            try
            {
                if (khData != null)
                    dataSet = khData.FillDataSetWithoutTransaction("[dbo].[ky_NETGetCaseFolders]", OleDBParameters, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (dataSet != null)
            {
                try
                {
                    if (dataSet.Tables != null)
                        if (dataSet.Tables.Count > 0)
                            if (dataSet.Tables[0].Rows != null)
                                if (dataSet.Tables[0].Rows.Count > 0)
                                {
                                    DataRow row = dataSet.Tables[0].Rows[0];
                                    // Each column is read with ToString, so a DBNull value becomes
                                    // an empty string rather than throwing.
                                    SCWPFolder = row["SCWPFolder"].ToString();
                                    UNCSCWPFolder = row["UNCSCWPFolder"].ToString();
                                    ClientFolder = row["ClientFolder"].ToString();
                                    UNCClientFolder = row["UNCClientFolder"].ToString();
                                    DocumentFolder = row["DocumentFolder"].ToString();
                                    UNCDocumentFolder = row["UNCDocumentFolder"].ToString();
                                    StorageMethod = row["StorageMethod"].ToString();
                                    flag = true;
                                    row = null;
                                }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    dataSet.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                dataSet = null;
            }
            // flag is set only after a row was read without error; otherwise the connection is
            // released and an empty string returned.
            if (!flag)
            {
                if (khData != null)
                {
                    try
                    {
                        khData.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khData = null;
                }
                return string.Empty;
            }
            normalStorageLocation = "";
            caseMatterCodeAndClientCode = "";
            // Method D files documents by month: the UNC folder gets a trailing backslash if
            // needed, then the four-digit year and two-digit month. For month 3, 100 + 3 = 103 and
            // Right keeps 03, so the folder ends in the year followed by 03.
            if (Operators.CompareString(StorageMethod, "D", false) == 0)
            {
                normalStorageLocation = UNCSCWPFolder;
                if (Operators.CompareString(Strings.Right(normalStorageLocation, 1), "\\", false) != 0)
                    normalStorageLocation += "\\";
                normalStorageLocation = normalStorageLocation + DateAndTime.Year(DateAndTime.Today).ToString() + Strings.Right(checked(100 + DateAndTime.Month(DateAndTime.Today)).ToString(), 2);
            }
            else if (Operators.CompareString(StorageMethod, "C", false) == 0)
            {
                // Method C needs a UNC client folder; without one the method returns an empty
                // string before creating anything.
                if (string.IsNullOrEmpty(UNCClientFolder))
                {
                    if (khData != null)
                    {
                        try
                        {
                            khData.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        khData = null;
                    }
                    return "";
                }
                normalStorageLocation = UNCClientFolder;
            }
            // Any other storage method leaves the location empty and is rejected here after the
            // connection is released.
            if (Operators.CompareString(normalStorageLocation, "", false) == 0)
            {
                if (khData != null)
                {
                    try
                    {
                        khData.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    khData = null;
                }
                return "";
            }
            // On share storage the base folder is created when missing, and the method fails only
            // if it still does not exist afterwards, so a creation error is ignored when the
            // folder appears anyway.
            if (!Globals.UseAzureBlobStorage && !GarlaZo.NetworkSecurity.DirectoryExists(normalStorageLocation))
            {
                try
                {
                    GarlaZo.NetworkSecurity.DirectoryCreate(normalStorageLocation);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                if (!GarlaZo.NetworkSecurity.DirectoryExists(normalStorageLocation))
                {
                    if (khData != null)
                    {
                        try
                        {
                            khData.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        khData = null;
                    }
                    return "";
                }
            }
            string matterFolderName = "";
            // Method C gives each matter its own subfolder named after the text following the last
            // slash, trimmed, so CL01/0005 gives 0005. A matter code without a slash is used whole
            // and untrimmed.
            if (Operators.CompareString(StorageMethod, "C", false) == 0)
            {
                if (sMatter.LastIndexOf("/") > -1)
                    matterFolderName = sMatter.Substring(checked(sMatter.LastIndexOf("/") + 1)).Trim();
                else
                    matterFolderName = sMatter;
                if (Operators.CompareString(Strings.Right(normalStorageLocation, 1), "\\", false) != 0)
                    normalStorageLocation += "\\";
                normalStorageLocation += matterFolderName;
                // The matter subfolder is created on share storage in the same create-then-recheck
                // way as the base folder.
                if (!Globals.UseAzureBlobStorage && !NetworkSecurity.DirectoryExists(normalStorageLocation))
                {
                    try
                    {
                        NetworkSecurity.DirectoryCreate(normalStorageLocation);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if (!NetworkSecurity.DirectoryExists(normalStorageLocation))
                    {
                        if (khData != null)
                        {
                            try
                            {
                                khData.Dispose();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            khData = null;
                        }
                        return "";
                    }
                }
                // The template is the folder, a backslash, then {NewTrackRef} alone when the
                // naming method is T, or {DocumentName}_{NewTrackRef} otherwise; naming method T
                // under the 0005 subfolder yields ...\0005\{NewTrackRef}.
                caseMatterCodeAndClientCode = normalStorageLocation;
                if (Operators.CompareString(Strings.Right(caseMatterCodeAndClientCode, 1), "\\", false) != 0)
                    caseMatterCodeAndClientCode += "\\";
                if (Operators.CompareString(GarlaZo.Globals.DocumentNamingMethod, "T", false) == 0)
                    caseMatterCodeAndClientCode += "{NewTrackRef}";
                else
                    caseMatterCodeAndClientCode += "{DocumentName}_{NewTrackRef}";
            }
            else
            {
                // Method D applies the same naming rule to the dated folder, with no matter
                // subfolder.
                caseMatterCodeAndClientCode = normalStorageLocation;
                if (Operators.CompareString(Strings.Right(caseMatterCodeAndClientCode, 1), "\\", false) != 0)
                    caseMatterCodeAndClientCode += "\\";
                if (Operators.CompareString(GarlaZo.Globals.DocumentNamingMethod, "T", false) == 0)
                    caseMatterCodeAndClientCode += "{NewTrackRef}";
                else
                    caseMatterCodeAndClientCode += "{DocumentName}_{NewTrackRef}";
            }
            if (khData != null)
            {
                try
                {
                    khData.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                khData = null;
            }
            return caseMatterCodeAndClientCode;
        }
        /// <summary>
        /// Writes four string custom properties into an open Word document, Excel workbook or
        /// PowerPoint presentation through late binding: KeyhouseSiteID, KeyhouseTrackReference,
        /// KeyhouseMatterReference and KeyhouseVersionNumber. Missing properties are added with
        /// their values; the last three are then set again whether new or existing, while an
        /// existing site id keeps its value. Nothing is thrown to the caller, and DebuggerHidden
        /// keeps the debugger from stepping into it.
        /// </summary>
        [DebuggerHidden]
        private static void SaveKeyhouseProperties(object oDoc, string sSiteID, int nTrackReference, string sMatterCode, int nCurrentVersion)
        {
            string sStep = string.Empty;
            object objCustomDocumentProperties = null;
            System.Type typeCustomDocumentProperties = null;
            object objKeyhouseSiteID = null;
            object objKeyhouseTrackReference = null;
            object objKeyhouseMatterReference = null;
            object objKeyhouseVersionNumber = null;
            try
            {
                try
                {
                    // CustomDocumentProperties is read with NewLateBinding because oDoc is typed
                    // as object. Its runtime type then drives the Item and Add calls through
                    // InvokeMember.
                    objCustomDocumentProperties = NewLateBinding.LateGet(oDoc, (System.Type)null, "CustomDocumentProperties", new object[0], (string[])null, (System.Type[])null, (bool[])null);
                    typeCustomDocumentProperties = objCustomDocumentProperties.GetType();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception exception = ex;
                    NetworkSecurity.DoLogDebugError(exception, "SaveKeyhouseProperties", "Trying to get CustomDocumentProperties and Type");
                    ProjectData.ClearProjectError();
                }
                if ((object)typeCustomDocumentProperties != null)
                {
                    try
                    {
                        // Item throws when the named property does not exist, so each lookup has
                        // its own try. A failed lookup leaves that variable null, which marks the
                        // property for Add below.
                        objKeyhouseSiteID = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseSiteID" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        objKeyhouseTrackReference = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseTrackReference" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        objKeyhouseMatterReference = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseMatterReference" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        objKeyhouseVersionNumber = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseVersionNumber" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                // When the properties collection could not be read, typeCustomDocumentProperties
                // is null and each Add below throws. The exception is logged and the property
                // stays null, so nothing is written.
                if (objKeyhouseSiteID == null)
                {
                    try
                    {
                        // Add takes the name, LinkToContent false, the string property type and
                        // the value, so a new property already carries its value; the LateSet that
                        // follows assigns the same value again.
                        objKeyhouseSiteID = typeCustomDocumentProperties.InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[4] { "KeyhouseSiteID", false, MsoDocProperties.msoPropertyTypeString, sSiteID });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        NetworkSecurity.DoLogDebugError(exception, "SaveKeyhouseProperties", "Trying to add KeyhouseSiteID property");
                        ProjectData.ClearProjectError();
                    }
                    if (objKeyhouseSiteID != null)
                    {
                        sStep = "trying to set KeyhouseSiteID";
                        // A LateSet failure here is not caught locally. It jumps to the outer
                        // handler, which logs sStep and skips the remaining adds, while the final
                        // block still applies values to the property objects already obtained.
                        NewLateBinding.LateSet(objKeyhouseSiteID, (System.Type)null, "value", new object[1] { sSiteID }, (string[])null, (System.Type[])null);
                    }
                }
                if (objKeyhouseTrackReference == null)
                {
                    try
                    {
                        objKeyhouseTrackReference = typeCustomDocumentProperties.InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[4] { "KeyhouseTrackReference", false, MsoDocProperties.msoPropertyTypeString, nTrackReference.ToString() });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        NetworkSecurity.DoLogDebugError(exception, "SaveKeyhouseProperties", "Trying to add KeyhouseTrackReference property");
                        ProjectData.ClearProjectError();
                    }
                    if (objKeyhouseTrackReference != null)
                    {
                        sStep = "trying to set KeyhouseTrackReference";
                        NewLateBinding.LateSet(objKeyhouseTrackReference, (System.Type)null, "value", new object[1] { nTrackReference.ToString() }, (string[])null, (System.Type[])null);
                    }
                }
                if (objKeyhouseMatterReference == null)
                {
                    try
                    {
                        objKeyhouseMatterReference = typeCustomDocumentProperties.InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[4] { "KeyhouseMatterReference", false, MsoDocProperties.msoPropertyTypeString, sMatterCode });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        NetworkSecurity.DoLogDebugError(exception, "SaveKeyhouseProperties", "Trying to add KeyhouseMatterReference property");
                        ProjectData.ClearProjectError();
                    }
                    if (objKeyhouseMatterReference != null)
                    {
                        sStep = "trying to set KeyhouseMatterReference";
                        NewLateBinding.LateSet(objKeyhouseMatterReference, (System.Type)null, "value", new object[1] { sMatterCode.ToString() }, (string[])null, (System.Type[])null);
                    }
                }
                if (objKeyhouseVersionNumber == null)
                {
                    try
                    {
                        objKeyhouseVersionNumber = typeCustomDocumentProperties.InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[4] { "KeyhouseVersionNumber", false, MsoDocProperties.msoPropertyTypeString, nCurrentVersion.ToString() });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        NetworkSecurity.DoLogDebugError(exception, "SaveKeyhouseProperties", "Trying to add KeyhouseVersionNumber property");
                        ProjectData.ClearProjectError();
                    }
                    if (objKeyhouseVersionNumber != null)
                    {
                        sStep = "trying to set KeyhouseVersionNumber";
                        NewLateBinding.LateSet(objKeyhouseVersionNumber, (System.Type)null, "value", new object[1] { nCurrentVersion.ToString() }, (string[])null, (System.Type[])null);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exception = ex;
                NetworkSecurity.DoLogDebugError(exception, "SaveKeyhouseProperties", "Unexpected error " + sStep);
                ProjectData.ClearProjectError();
            }
            // The final block sets the version, matter and track values on each of these property
            // objects that was obtained, which is how existing properties get updated, and then
            // releases them and the collection before GC.Collect.
            if (objKeyhouseVersionNumber != null)
            {
                try
                {
                    NewLateBinding.LateSet(objKeyhouseVersionNumber, (System.Type)null, "value", new object[1] { nCurrentVersion.ToString() }, (string[])null, (System.Type[])null);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objKeyhouseVersionNumber));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            if (objKeyhouseMatterReference != null)
            {
                try
                {
                    NewLateBinding.LateSet(objKeyhouseMatterReference, (System.Type)null, "value", new object[1] { sMatterCode }, (string[])null, (System.Type[])null);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objKeyhouseMatterReference));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            if (objKeyhouseTrackReference != null)
            {
                try
                {
                    NewLateBinding.LateSet(objKeyhouseTrackReference, (System.Type)null, "value", new object[1] { nTrackReference.ToString() }, (string[])null, (System.Type[])null);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objKeyhouseTrackReference));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            if (objCustomDocumentProperties != null)
            {
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objCustomDocumentProperties));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            objKeyhouseMatterReference = null;
            objKeyhouseTrackReference = null;
            objKeyhouseVersionNumber = null;
            objCustomDocumentProperties = null;
            typeCustomDocumentProperties = null;
            GC.Collect();
        }
        /// <summary>
        /// Refreshes every field in every story of a Word document. StoryRanges yields only the
        /// first range of each story type, so for non-main stories the NextStoryRange chain is
        /// followed to reach the rest, such as headers and footers of later sections. Any exception
        /// stops the walk and is swallowed, leaving later fields unrefreshed.
        /// </summary>
        public static void UpdateDocFields(Microsoft.Office.Interop.Word.Document oDocW)
        {
            if (oDocW == null)
                return;
            Microsoft.Office.Interop.Word.Range range;
            System.Collections.IEnumerator enumerator = default;
            try
            {
                try
                {
                    // Each range's Fields.Update is called before moving on, so fields are
                    // refreshed in story order.
                    enumerator = oDocW.StoryRanges.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        range = (Microsoft.Office.Interop.Word.Range)enumerator.Current;
                        range.Fields.Update();
                        if (range.StoryType != WdStoryType.wdMainTextStory)
                        {
                            while (range.NextStoryRange != null)
                            {
                                range = range.NextStoryRange;
                                range.Fields.Update();
                            }
                        }
                    }
                }
                finally
                {
                    // The enumerator from the COM collection is disposed in finally when it
                    // supports IDisposable, even if an update throws.
                    if (enumerator is IDisposable)
                        (enumerator as IDisposable).Dispose();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            range = null;
        }
        /// <summary>
        /// Deletes whichever of the four custom properties exist on an open Office document, using
        /// the same late-bound lookups as SaveKeyhouseProperties. A failing Delete is not caught
        /// per property: it jumps to the outer handler, which logs the step held in str, so
        /// properties after it stay in place. Missing properties are skipped without error.
        /// </summary>
        [DebuggerHidden]
        public static void RemoveKeyhouseProperties(object oDoc)
        {
            string str = string.Empty;
            object objCustomDocumentProperties = null;
            System.Type typeCustomDocumentProperties = null;
            System.Type typeKeyhouseSiteID = null;
            object objKeyhouseSiteID = null;
            object objKeyhouseTrackReference = null;
            object objKeyhouseMatterReference = null;
            object objKeyhouseVersionNumber = null;
            try
            {
                try
                {
                    objCustomDocumentProperties = NewLateBinding.LateGet(oDoc, (System.Type)null, "CustomDocumentProperties", new object[0], (string[])null, (System.Type[])null, (bool[])null);
                    typeCustomDocumentProperties = objCustomDocumentProperties.GetType();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception exception = ex;
                    NetworkSecurity.DoLogDebugError(exception, "RemoveKeyhouseProperties", "Trying to get CustomDocumentProperties and Type");
                    ProjectData.ClearProjectError();
                }
                // Each Item lookup has its own try, so a missing property leaves its variable null
                // and is skipped below.
                if ((object)typeCustomDocumentProperties != null)
                {
                    try
                    {
                        objKeyhouseSiteID = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseSiteID" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        objKeyhouseTrackReference = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseTrackReference" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        objKeyhouseMatterReference = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseMatterReference" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        objKeyhouseVersionNumber = typeCustomDocumentProperties.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, (System.Reflection.Binder)null, objCustomDocumentProperties, new object[1] { "KeyhouseVersionNumber" });
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                if (objKeyhouseSiteID != null)
                {
                    str = "trying to remove KeyhouseSiteID";
                    try
                    {
                        // The type variable is reused for all four properties. Delete is invoked
                        // by reflection with no arguments on the property object itself.
                        typeKeyhouseSiteID = objKeyhouseSiteID.GetType();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if ((object)typeKeyhouseSiteID != null)
                        typeKeyhouseSiteID.InvokeMember("Delete", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objKeyhouseSiteID, (object[])null);
                }
                if (objKeyhouseTrackReference != null)
                {
                    str = "trying to remove KeyhouseTrackReference";
                    try
                    {
                        typeKeyhouseSiteID = objKeyhouseTrackReference.GetType();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if ((object)typeKeyhouseSiteID != null)
                        typeKeyhouseSiteID.InvokeMember("Delete", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objKeyhouseTrackReference, (object[])null);
                }
                if (objKeyhouseMatterReference != null)
                {
                    str = "trying to remove KeyhouseMatterReference";
                    try
                    {
                        typeKeyhouseSiteID = objKeyhouseMatterReference.GetType();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if ((object)typeKeyhouseSiteID != null)
                        typeKeyhouseSiteID.InvokeMember("Delete", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objKeyhouseMatterReference, (object[])null);
                }
                if (objKeyhouseVersionNumber != null)
                {
                    str = "trying to remove KeyhouseVersionNumber";
                    try
                    {
                        typeKeyhouseSiteID = objKeyhouseVersionNumber.GetType();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                    if ((object)typeKeyhouseSiteID != null)
                        typeKeyhouseSiteID.InvokeMember("Delete", System.Reflection.BindingFlags.InvokeMethod, (System.Reflection.Binder)null, objKeyhouseVersionNumber, (object[])null);
                }
            }
            catch (Exception ex)
            {
                // The log entry carries str, which names the last property whose removal was
                // attempted.
                ProjectData.SetProjectError(ex);
                Exception exception = ex;
                NetworkSecurity.DoLogDebugError(exception, "RemoveKeyhouseProperties", "Unexpected error " + str);
                ProjectData.ClearProjectError();
            }
            // The property objects and the collection are released after the deletions, then
            // nulled, and GC.Collect runs so the wrappers are freed.
            if (objKeyhouseVersionNumber != null)
            {
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objKeyhouseVersionNumber));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            if (objKeyhouseMatterReference != null)
            {
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objKeyhouseMatterReference));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            if (objKeyhouseTrackReference != null)
            {
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objKeyhouseTrackReference));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            if (objCustomDocumentProperties != null)
            {
                try
                {
                    Marshal.ReleaseComObject(RuntimeHelpers.GetObjectValue(objCustomDocumentProperties));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            objKeyhouseVersionNumber = null;
            objKeyhouseMatterReference = null;
            objKeyhouseTrackReference = null;
            objCustomDocumentProperties = null;
            typeCustomDocumentProperties = null;
            GC.Collect();
        }
        /// <summary>
        /// Looks up the matter code and diary action id for a track reference through
        /// ky_NETSPGetDocumentContext and returns them in the ref arguments. When no connection can
        /// be made it returns early and leaves both arguments as the caller passed them; otherwise
        /// both are first reset to an empty string and 0, which remain for a missing row, a failed
        /// query or DBNull columns.
        /// </summary>
        public static void GetDocumentContext(
          int nTrackReference,
          ref string sMatterCode,
          ref int nActionID)
        {
            DataSet dataSet = null;
            KHData khBQN = null;
            try
            {
                khBQN = GarlaZo.NetworkSecurity.GetKHD();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (khBQN == null)
                return;
            sMatterCode = "";
            nActionID = 0;
            OleDbParameter[] OleDBParameters = new OleDbParameter[1] { new OleDbParameter("TrackReference", OleDbType.Integer) }; 
            OleDBParameters[0].Value =  nTrackReference;
            try
            {
                if (khBQN != null)
                    dataSet = khBQN.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetDocumentContext]", OleDBParameters, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (dataSet == null)
            {
                if (khBQN != null)
                {
                    try
                    {
                        khBQN.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                khBQN = null;
            }
            else
            {
                bool flag = false;
                if (dataSet.Tables != null)
                    if (dataSet.Tables.Count > 0)
                        if (dataSet.Tables[0].Rows != null)
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                try
                                {
                                    // Each column is tested for DBNull separately, so a row with
                                    // an action id but no matter code still returns the action id.
                                    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(dataSet.Tables[0].Rows[0]["ActionID"])))
                                        nActionID = Conversions.ToInteger(dataSet.Tables[0].Rows[0]["ActionID"]);
                                    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(dataSet.Tables[0].Rows[0]["MatterCode"])))
                                        sMatterCode = Conversions.ToString(dataSet.Tables[0].Rows[0]["MatterCode"]);
                                    flag = true;
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    ProjectData.ClearProjectError();
                                }
                            }
                try
                {
                    dataSet.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                dataSet = null;
                try
                {
                    // The connection is disposed after the data set in both branches, so no KHData
                    // instance outlives the call.
                    khBQN.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                khBQN = null;
            }
        }
    }
}
