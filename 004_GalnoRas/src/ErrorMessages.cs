/// <summary>
/// Builds user-facing error texts for attachment and folder lookups, argument checks, and files
/// that cannot be loaded because they are corrupt, encrypted, protected, too old, interrupted or of
/// an unsupported type. All but two methods return a fixed string; the two that take a name insert
/// it with string.Format, so a null name shows as an empty quoted value.
/// </summary>
internal static class ErrorMessages
{
    public static string AttachmentNotFound(string name)
    {
        string format = "Could not find '{0}' attachment.";
        return string.Format(format, name);
    }
    /// <summary>
    /// Returns the text for a string argument that must be neither null nor empty.
    /// </summary>
    public static string NullOrEmptyStringExpected()
    {
        return "Not null and not empty empty string is expected.";
    }
    /// <summary>
    /// The wording rules out zero as well as negative numbers.
    /// </summary>
    public static string PositiveNumberExpected()
    {
        return "The number greater than zero is expected.";
    }
    public static string NonEmptyPageArrayExpected()
    {
        return "Not empty array of page numbers is expected.";
    }
    public static string PaletteMissing()
    {
        return "Required palette is missing. Image data loading failed.";
    }
    public static string FileCorrupted()
    {
        return "Could not load file. File is corrupted or damaged.";
    }
    public static string Dgn8Unsupported()
    {
        return "Image loading failed: DGN V8 format is unsupported";
    }
    public static string FileTypeUnsupported()
    {
        return "File type is not supported.";
    }
    public static string FileEncrypted()
    {
        return "This file is encrypted and can't be opened due to missing encryption information.";
    }
    public static string OldFormatUnsupported()
    {
        return "This file format is not supported. Only formats before 3.5 are supported.";
    }
    public static string FolderNotFound(string name)
    {
        // The folder name appears in single quotes, as in the attachment message.
        string format = "The specified folder name '{0}' does not exist in the Archive!";
        return string.Format(format, name);
    }
    public static string PresentationPasswordRequired()
    {
        return "Failed to open presentation with error: Some file content was encrypted, a password is required.";
    }
    public static string AutoDeskEncrypted()
    {
        return "Could not load the file. The file is encrypted by AutoDesk security toolkit and can be opened by AutoDesk applications only.";
    }
    public static string RmsProtected()
    {
        return "This file is protected by the Rights Management service (RMS) and therefore cannot be opened.";
    }
    public static string InterruptedByUser()
    {
        return "Interrupted by user";
    }
    public static string Excel21Unsupported()
    {
        return "Excel2.1 or earlier file format is not supported. Only versions from Excel 5.0 are supported.";
    }
}
