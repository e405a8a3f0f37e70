/*
 * Comparison container with identity that also exposes run text and a run style string through
 * get/set methods.
 */
using System.Collections;

internal interface IComparisonRun : IComparisonContainer, IComparisonNode, IEnumerable, IIdentifiable
{
    string GetRunText();

    void SetRunText(string value);

    void SetRunStyle(string value);

    string GetRunStyle();
}
