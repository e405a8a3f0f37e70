/*
 * Defines the COM-exposed contract of the component: the fixed Guid and DispIds let late-bound COM
 * clients find the interface and call its seventeen members by number. All members except
 * GetVersion and Init return an int and report error text through the errorInfo out parameter.
 * Convert, Merge, Extract and the other operations that take a single parm string also receive a
 * ConvertProgress callback, while the query, encrypt, decrypt and PDF2Initial members take
 * explicit file, password and path arguments.
 */
using DorroNix.Entity;
using System;
using System.Runtime.InteropServices;

namespace DorroNix
{
    /// <summary>
    /// Changing the Guid or any DispId breaks clients that were built or registered against the
    /// current values.
    /// </summary>
    [ComVisible(true)]
    [Guid("4121699B-2135-487A-B39B-3E2EC9E346B6")]
    public interface IDorroNix
    {
        [DispId(1)]
        int GetVersion();
        [DispId(2)]
        void Init();
        [DispId(3)]
        int GetPageCount(string sourceFile,string pwd,out string errorInfo);
        [DispId(4)]
        int IsEncrypted(string sourceFile, out string errorInfo);
        [DispId(5)]
        int IsPwdCorrect(string sourceFile, string pwd, out string errorInfo);
        [DispId(6)]
        int IsImagePDF(string sourceFile, string pwd, out string errorInfo);

        [DispId(7)]
        int Convert(string strCmd, string parm, ConvertProgress process, out string errorInfo);

        [DispId(8)]
        int Merge(string strCmd, string parm, ConvertProgress process, out string errorInfo);
        [DispId(9)]
        int Extract(string strCmd, string parm, ConvertProgress process, out string errorInfo);
        [DispId(10)]
        int PDFDeletePages(string parm, ConvertProgress process, out string errorInfo);
        [DispId(11)]
        int PDFCompress(string parm, ConvertProgress process, out string errorInfo);
        [DispId(12)]
        int PDFAddWatermark(string parm, ConvertProgress process, out string errorInfo);
        [DispId(13)]
        int PDFEncrypt(string sourceFile, string pwd, string newPwd, string destPath, out string errorInfo);
        [DispId(14)]
        int PDFDecrypt(string sourceFile, string pwd, string destPath, out string errorInfo);
        [DispId(15)]
        int PDFRotate(string parm, ConvertProgress process, out string errorInfo);
        [DispId(16)]
        int PDFDecryptV1(string parm, ConvertProgress process, out string errorInfo);
        [DispId(17)]
        int PDF2Initial(string sourceFile, string pwd, out string errorInfo);
    }
}
