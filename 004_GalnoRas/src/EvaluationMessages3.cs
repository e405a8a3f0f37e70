using System;

internal static class EvaluationMessages3
{
    /// <summary>
    /// Static initializers run once, when the type is first used, so the year inside these fields
    /// stays fixed for the process lifetime, while a direct call to BuildCopyrightNotice reads the
    /// current year.
    /// </summary>
    public static string SingleShardMessage = "Only 1 shard and 1 extractor can be created on the search network.\n" + BuildCopyrightNotice();

    public static string MergeLimitMessage = "Indexes can not be merged, because total count of indexed files more than {0}. Only {0} files can be in.\n" + BuildCopyrightNotice();

    public static string IndexAddedMessage = "Files has been added to Index {0}. \n" + BuildCopyrightNotice();

    public static string IndexAddedLimitedMessage = "Files has been added to Index {0}. \nOnly first {1} files can be indexed. \n" + BuildCopyrightNotice();

    public static string ResultLimitMessage = "Only first {0} results can be returned " + BuildCopyrightNotice();

    public static string BuildCopyrightNotice()
    {
        int year = DateTime.Now.Year;
        return "Evaluation only. GalnoRas.Search for .NET. Copyright " + year.ToString() + " Example Software Inc.";
    }
}
