/*
 * Holds the bubbles of one scored question and reports its result as the sum of the indices of
 * bubbles that are both filled and marked. The result is available as plain text or as a short CSV
 * block. The element id and question name come from the constructor, and SetAnswers must supply
 * the bubble list before GetAnswer or GetCsv is called.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR.Model;

internal sealed class QuestionScoreElement : IOmrElement
{
    private string _elementName;

    private string _questionName;

    private List<ConfiguredBubble> _totalAnswer;

    /// <summary>
    /// The sort weight defaults to 50 until it is set.
    /// </summary>
    private int _sortWeight = 50;

    public QuestionScoreElement(string elementName, string questionName)
    {
        this._elementName = elementName;
        QuestionName = questionName;
    }

    public string QuestionName
    {
        get { return this._questionName; }
        set { this._questionName = value; }
    }

    public int SortWeight { get =>_sortWeight;set =>_sortWeight=value; }

    internal List<ConfiguredBubble> GetAnswers()
    {
        return _totalAnswer;
    }

    internal void SetAnswers(List<ConfiguredBubble> models)
    {
        _totalAnswer = models;
    }

    /// <summary>
    /// For example, filled and marked bubbles with indices 1 and 4 give "5", and no qualifying
    /// bubble gives "0". If SetAnswers was never called with a list, the foreach throws
    /// NullReferenceException.
    /// </summary>
    public string GetAnswer()
    {
        int answer = 0;
        foreach (ConfiguredBubble model in GetAnswers())
        {
            if (model.IsFilled&& model.IsMarked())
            {
                answer += model.GetIndex();
            }
        }

        return answer.ToString();
    }

    /// <summary>
    /// The output is the question name, the current culture's list separator, a newline, the answer
    /// and a final newline. With a "," separator and question "Q1" scoring 5, this gives "Q1," on
    /// one line and "5" on the next.
    /// </summary>
    public string GetCsv()
    {
        var builder = new System.Text.StringBuilder();

        string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
       
        string eol = Environment.NewLine;
        builder.Append(QuestionName);
        builder.Append(separator);
        builder.Append(eol);
        builder.Append(GetAnswer());
        builder.Append(eol);
        return builder.ToString();
    }


    public string GetElementId()
    {
        return _elementName;

    }
}
