namespace Aspose.OMR.Model
{
    /// <summary>
    /// One recognized element of a page: its question name, its place in the output order and its
    /// answer, alone or as a CSV line.
    /// </summary>
    public interface IOmrElement
    {
        string QuestionName { get; }

        int SortWeight { get; }

        string GetAnswer();

        string GetCsv();
    }
}
