// Stand-in for the Evlavel in-house iManage (Worksite) integration library (absent): no document-management server can be reached here, so Connect fails as it does when the server is unreachable.
using System;
using System.Collections.Generic;
using VelvatixEvlavelIntegration.Domain;

namespace VelvatixEvlavelIntegration
{
    public class WorksiteAdapter
    {
        public int MaxRowsForSearch { get; set; }

        public int MaxRowsNonSearch { get; set; }

        public void Connect(string sServer)
        {
            Connect(sServer, null, null);
        }

        public void Connect(string sServer, string sUser, string sPassword)
        {
            throw NoServer(sServer);
        }

        public void Disconnect()
        {
        }

        public string ImportDocument(ImportDocumentInput oInput)
        {
            throw NoServer(null);
        }

        public GetCopyOutput GetCopy(GetCopyInput oInput)
        {
            throw NoServer(null);
        }

        public CheckOutDocumentOutput CheckOutDocument(CheckOutDocumentInput oInput)
        {
            throw NoServer(null);
        }

        public Documents SearchDocumentsByClientAndMatter(SearchDocumentsByClientAndMatterInput oInput)
        {
            throw NoServer(null);
        }

        private static Exception NoServer(string sServer)
        {
            return new InvalidOperationException("No iManage (Worksite) server can be reached" + (string.IsNullOrEmpty(sServer) ? "" : ": " + sServer));
        }
    }
}

namespace VelvatixEvlavelIntegration.Domain
{
    public enum ProfileAttribute
    {
        Description,
        Custom1,
        Custom2,
        Type,
        Class,
        Author,
        Operator,
        SubClass,
        TypeId,
        ClassId,
        CustomAttribute1,
        CustomAttribute2
    }

    public class ProfileDataItems : Dictionary<ProfileAttribute, string>
    {
    }

    public class ImportDocumentInput
    {
        public string DatabaseName { get; set; }
        public string FilePath { get; set; }
        public ProfileDataItems ProfileAttributes { get; set; }
        public string DestinationFolderPath { get; set; }
        public bool ShowFileSaveDialog { get; set; }
        public int WindowHandle { get; set; }
    }

    public class GetCopyInput
    {
        public string DocumentId { get; set; }
        public bool LatestVersion { get; set; }
        public string Path { get; set; }
    }

    public class GetCopyOutput
    {
        public string FilePath { get; set; }
    }

    public class CheckOutDocumentInput
    {
        public string DocumentId { get; set; }
        public bool IntegratedCheckout { get; set; }
        public bool LatestVersion { get; set; }
    }

    public class CheckOutDocumentOutput
    {
        public string FilePath { get; set; }
    }

    public class SearchDocumentsByClientAndMatterInput
    {
        public string Database { get; set; }
        public string MatterId { get; set; }
        public string ClientId { get; set; }
    }

    public class Documents
    {
        private readonly List<Document> moItems = new List<Document>();

        public Document this[int nIndex]
        {
            get { return moItems[nIndex]; }
        }

        public int Count()
        {
            return moItems.Count;
        }
    }

    public class Document
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public DateTime FileModifyDate { get; set; }
        public string ClassId { get; set; }
        public string TypeId { get; set; }
        public string Custom13 { get; set; }
        public string Custom14 { get; set; }
        public string Custom15 { get; set; }
        public DateTime? Custom21 { get; set; }
    }
}
