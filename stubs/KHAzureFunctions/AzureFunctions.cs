// Stand-in for the Evlavel in-house library KHAzureFunctions (absent): Azure Blob Storage is not rebuilt; each account's blobs are files in a local folder (%TEMP%/KHAzureFunctions/<AccountName>/<container>/<blob>), their metadata beside them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KHAzureFunctions
{
    public class AzureResult
    {
        public enum AzureResultCode
        {
            Success,
            NotFound,
            Failure
        }

        public AzureResultCode ErrorCode { get; set; }

        public Exception Ex { get; set; }
    }

    public class AzureMetaData
    {
        private readonly Dictionary<string, string> moValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ICollection<string> Keys
        {
            get { return moValues.Keys; }
        }

        public void SetMetaData(string sKey, string sValue)
        {
            moValues[sKey] = sValue ?? "";
        }

        public string GetMetaData(string sKey, string sDefault)
        {
            string sValue;
            return moValues.TryGetValue(sKey, out sValue) ? sValue : sDefault;
        }
    }

    public static class AzureFunctions
    {
        public enum FileTimeValue
        {
            CreationTime
        }

        public static string AccountName { get; set; }

        public static string AccountKey { get; set; }

        public static AzureResult UploadDocumentToAzure(string sFile, string sBlobName, string sContainer)
        {
            return UploadDocumentToAzure(sFile, sBlobName, sContainer, null);
        }

        public static AzureResult UploadDocumentToAzure(string sFile, string sBlobName, string sContainer, AzureMetaData oMetaData)
        {
            return Run(() =>
            {
                string sBlob = BlobPath(sBlobName, sContainer);
                Directory.CreateDirectory(Path.GetDirectoryName(sBlob));
                File.Copy(sFile, sBlob, true);
                if (oMetaData != null)
                    WriteMetaData(sBlob, oMetaData);
            });
        }

        public static AzureResult UpdateDocumentMetadataToAzure(string sBlobName, string sContainer, AzureMetaData oMetaData)
        {
            string sBlob = BlobPath(sBlobName, sContainer);
            return Run(() => WriteMetaData(sBlob, oMetaData), sBlob);
        }

        /// <summary>
        /// Copies the blob to sTargetFolder\sTargetFileName unless the local copy is already as new.
        /// </summary>
        public static AzureResult DownloadDocumentFromAzureIfNewer(string sBlobName, string sContainer, string sTargetFolder, string sTargetFileName)
        {
            string sBlob = BlobPath(sBlobName, sContainer);
            return Run(() =>
            {
                string sTarget = Path.Combine(sTargetFolder, sTargetFileName);
                Directory.CreateDirectory(sTargetFolder);
                if (!File.Exists(sTarget) || File.GetLastWriteTimeUtc(sTarget) < File.GetLastWriteTimeUtc(sBlob))
                    File.Copy(sBlob, sTarget, true);
            }, sBlob);
        }

        public static AzureResult DownloadDocumentFromAzureIfNewer(string sBlobName, string sContainer, int nTimeoutSeconds, string sTargetFolder, string sTargetFileName)
        {
            return DownloadDocumentFromAzureIfNewer(sBlobName, sContainer, sTargetFolder, sTargetFileName);
        }

        public static AzureResult DocumentExistsInAzure(string sBlobName, string sContainer)
        {
            return Run(() => { }, BlobPath(sBlobName, sContainer));
        }

        public static AzureResult DeleteAzureDocument(string sBlobName, string sContainer)
        {
            string sBlob = BlobPath(sBlobName, sContainer);
            return Run(() =>
            {
                File.Delete(sBlob);
                File.Delete(sBlob + ".metadata");
            }, sBlob);
        }

        public static DateTime GetDocumentFileTime(string sBlobName, string sContainer, FileTimeValue nWhich, ref AzureResult oResult)
        {
            string sBlob = BlobPath(sBlobName, sContainer);
            DateTime dTime = DateTime.MinValue;
            oResult = Run(() => dTime = File.GetCreationTime(sBlob), sBlob);
            return dTime;
        }

        private static string BlobPath(string sBlobName, string sContainer)
        {
            string sBlob = (sBlobName ?? "").Replace('\\', '/').TrimStart('/');
            return Path.Combine(Path.GetTempPath(), "KHAzureFunctions", AccountName ?? "", sContainer ?? "", sBlob);
        }

        private static void WriteMetaData(string sBlob, AzureMetaData oMetaData)
        {
            File.WriteAllLines(sBlob + ".metadata", oMetaData.Keys.Select(k => k + "=" + oMetaData.GetMetaData(k, "")));
        }

        // Runs a storage action; NotFound when sMustExist is given and no such blob is kept.
        private static AzureResult Run(Action oAction, string sMustExist = null)
        {
            if (sMustExist != null && !File.Exists(sMustExist))
                return new AzureResult { ErrorCode = AzureResult.AzureResultCode.NotFound };
            try
            {
                oAction();
                return new AzureResult { ErrorCode = AzureResult.AzureResultCode.Success };
            }
            catch (Exception ex)
            {
                return new AzureResult { ErrorCode = AzureResult.AzureResultCode.Failure, Ex = ex };
            }
        }
    }
}
