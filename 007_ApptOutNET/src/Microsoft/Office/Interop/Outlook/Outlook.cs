/*
 * Declares local copies of the few Outlook object-model types the application uses. TypeIdentifier
 * lets the runtime match them to Outlook's own COM types by GUID and name, without referencing the
 * Outlook interop assembly. MAPIFolder members are reached through COM dispatch IDs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    [TypeIdentifier]
    [Guid("00063006-0000-0000-C000-000000000046")]
    [ComImport]
    public interface MAPIFolder
    {
        /// <summary>
        /// DispId values pick the Outlook member by dispatch number; changing one calls a different
        /// member or fails.
        /// </summary>
        [DispId(12548)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Display();

        /// <summary>
        /// DisplayMode crosses COM as a VARIANT and may be left out.
        /// </summary>
        [DispId(12545)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Explorer GetExplorer([In][Optional][MarshalAs(UnmanagedType.Struct)] object DisplayMode);
    }

    /// <summary>
    /// Returned by MAPIFolder.GetExplorer; no member of it is called.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.Explorer")]
    public interface Explorer
    {
    }

    /// <summary>
    /// The numbers are Outlook's folder identifiers, so each has to stay as declared.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlDefaultFolders")]
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10, // 0x0000000A
        olFolderJournal = 11, // 0x0000000B
        olFolderNotes = 12, // 0x0000000C
        olFolderTasks = 13, // 0x0000000D
        olFolderDrafts = 16, // 0x00000010
        olPublicFoldersAllPublicFolders = 18, // 0x00000012
        olFolderConflicts = 19, // 0x00000013
        olFolderSyncIssues = 20, // 0x00000014
        olFolderLocalFailures = 21, // 0x00000015
        olFolderServerFailures = 22, // 0x00000016
        olFolderJunk = 23, // 0x00000017
        olFolderRssFeeds = 25, // 0x00000019
        olFolderToDo = 28, // 0x0000001C
        olFolderManagedEmail = 29, // 0x0000001D
        olFolderSuggestedContacts = 30, // 0x0000001E
    }

}
