/*
 * Pairs a getter and a setter for each of two strings, a label and a description.
 */
using System.Numerics;

internal interface ILabeledItem
{
    string GetLabel();

    void SetLabel(string label);

    string GetDescription();

    void SetDescription(string description);
}
