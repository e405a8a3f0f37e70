using System;
using System.IO;
using GarlaZo;

namespace GarlaZoExample
{
    /// <summary>
    /// Plays the desktop host's part for the file layer: answers its events and runs its file jobs
    /// in a folder GarlaZoExample under the first argument's folder (or the temp folder), removed at the end.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string sWork = Path.Combine(args.Length > 0 ? args[0] : Path.GetTempPath(), "GarlaZoExample");

            NetworkSecurity.LogHandledError += ex => Console.WriteLine("  [host] handled error: " + ex.GetType().Name + ": " + ex.Message);
            NetworkSecurity.LogDebugError += (ex, sProcedure, sAction) => Console.WriteLine("  [host] debug error in " + sProcedure + " (" + sAction + "): " + ex.Message);
            NetworkSecurity.GetDocumentText += (string sFile, ref string sText) => Console.WriteLine("  [host] asked for the text of " + sFile);
            NetworkSecurity.DocumentAlreadyCheckedOut += (object oOwner, string sPath, string sHandler, DateTime dAt, ref int nResponse) => Console.WriteLine("  [host] " + sPath + " is checked out by " + sHandler);
            NetworkSecurity.CannotCheckoutDocumentCreateFolder += (object oOwner, string sPath, string sEx, ref int nResponse) => Console.WriteLine("  [host] cannot create checkout folder " + sPath + ": " + sEx);
            NetworkSecurity.CannotCheckoutDocumentLocalCopyFail += (object oOwner, string sPath, string sEx, ref int nResponse) => Console.WriteLine("  [host] cannot copy to " + sPath + ": " + sEx);
            NetworkSecurity.NavigateToOpenDocument += (sFile, oOwner) => Console.WriteLine("  [host] open document " + sFile);

            string sIn = Path.Combine(sWork, "in");
            string sOut = Path.Combine(sWork, "out");
            string sLetter = Path.Combine(sIn, "letter.txt");
            string sCopy = Path.Combine(sOut, "letter.txt");
            string sMoved = Path.Combine(sOut, "letter-moved.txt");

            Console.WriteLine("create folders: " + NetworkSecurity.DirectoryCreate(sIn).FullName + ", " + NetworkSecurity.DirectoryCreate(sOut).FullName);
            NetworkSecurity.FileWriteAllText(sLetter, "Dear client," + Environment.NewLine + "your documents are ready." + Environment.NewLine);
            Console.WriteLine("write " + sLetter + ": exists " + NetworkSecurity.FileExists(sLetter) + ", " + NetworkSecurity.FileLength(sLetter) + " bytes");

            NetworkSecurity.FileCopy(sLetter, sCopy, true);
            Console.WriteLine("copy to " + sCopy + ": exists " + NetworkSecurity.FileExists(sCopy));

            NetworkSecurity.FileMove(sCopy, sMoved);
            Console.WriteLine("move to " + sMoved + ": source exists " + NetworkSecurity.FileExists(sCopy) + ", target exists " + NetworkSecurity.FileExists(sMoved));

            Console.WriteLine("read text: " + NetworkSecurity.FileReadAllText(sMoved).Replace(Environment.NewLine, " | "));
            Console.WriteLine("document text: " + NetworkSecurity.FileText(sLetter).Trim().Replace(Environment.NewLine, " | ").Replace("\n", " | "));
            Console.WriteLine("files in " + sOut + ": " + string.Join(", ", NetworkSecurity.DirectoryGetFiles(sOut)));

            Console.WriteLine("check out (for opening) " + sLetter + ": " + NetworkSecurity.FileGetLocal(sLetter, null, "EX"));
            int nTrackReference = 0;
            int nVersion = 0;
            Console.WriteLine("check out " + sLetter + ": \"" + NetworkSecurity.FileCheckout(sLetter, null, "EX", ref nTrackReference, ref nVersion) + "\" (track reference " + nTrackReference + ", version " + nVersion + ")");
            try
            {
                NetworkSecurity.FileSaveNewVersion(nTrackReference, sLetter, sMoved, "EX", "example version");
                Console.WriteLine("save new version: done");
            }
            catch (Exception ex)
            {
                Console.WriteLine("save new version: " + ex.GetType().Name + ": " + ex.Message);
            }

            NetworkSecurity.DeleteFileHard(sMoved);
            Console.WriteLine("delete " + sMoved + ": exists " + NetworkSecurity.FileExists(sMoved));
            NetworkSecurity.DirectoryDelete(sWork, true);
            Console.WriteLine("delete folder " + sWork + ": exists " + NetworkSecurity.DirectoryExists(sWork));
            return 0;
        }
    }
}
