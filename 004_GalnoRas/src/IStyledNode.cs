/*
 * Comparison container with identity that adds a style string and an attribute dictionary. Single
 * attribute pairs are added one at a time, and a ComparisonAction is applied through its own call.
 */
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Comparison.Result;

internal interface IStyledNode : IComparisonContainer, IComparisonNode, IEnumerable, IIdentifiable
{
    string GetStyle();

    void SetStyle(string style);

    Dictionary<string, string> GetAttributeMap();

    void AddAttribute(KeyValuePair<string, string> attribute);

    void ApplyAction(ComparisonAction action);
}
