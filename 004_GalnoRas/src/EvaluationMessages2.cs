/// <summary>
/// Builds fixed evaluation notices: each method puts a limit or evaluation sentence before the
/// credit line held in createdWithNotice, so editing that one field changes every message. The
/// counts appear only in the text; nothing here enforces them.
/// </summary>
internal static class EvaluationMessages2
{
    private static readonly string createdWithNotice = "Created with GalnoRas.Parser for .NET. Copyright 2024 Example Vendor Company.";

    public static string GetEvaluationMessage()
    {
        return "Evaluation only. " + createdWithNotice;
    }

    public static string GetPageLimitMessage()
    {
        return "Only the first 5 pages can be returned. Evaluation only. " + createdWithNotice;
    }

    public static string GetFileLimitMessage()
    {
        return "Only the first 100 files can be processed. Evaluation only." + createdWithNotice;
    }

    public static string GetMetadataLimitMessage()
    {
        return "Only the first 5 metadata items can be returned. Evaluation only. " + createdWithNotice;
    }
}
