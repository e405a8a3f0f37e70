using System.Globalization;
using System.Text;
using Aspose.OMR.Model;

/// <summary>
/// Recognition result of the checkbox group.
/// </summary>
class AnswerRecord : IOmrElement
{
    private string _questionName;
    private readonly string _answer;
    /// <summary>
    /// Default sort weight is 50.
    /// </summary>
    private int _csvOrder = 50;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnswerRecord"/> class.
    /// </summary>
    /// <param name="booleanValue">The boolean value.</param>
    /// <param name="questionName">Name of the question.</param>
    public AnswerRecord(string booleanValue, string questionName)
    {
        _answer = booleanValue;
        QuestionName = questionName;
    }

    /// <summary>
    /// Gets or sets the name of the question.
    /// </summary>
    /// <value>The name of the question.</value>
    public string QuestionName
    {
        get => _questionName;
        set => _questionName = value;
    }

    /// <summary>
    /// Gets or sets the sort weight.
    /// </summary>
    /// <value>The sort weight.</value>
    public int SortWeight
    {
        get => _csvOrder;
        set => _csvOrder = value;
    }

    /// <summary>
    /// Gets the answer.
    /// </summary>
    public string GetAnswer()
    {
        return _answer;
    }

    /// <summary>
    /// Gets the CSV.
    /// </summary>
    public string GetCsv()
    {
        var builder = new StringBuilder();
        var separ = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        const string split = "\"";

        builder.Append(QuestionName);
        builder.Append(separ);
        builder.Append(split);
        builder.Append(GetAnswer()?.Replace(split, split + split));
        builder.Append(split);

        return builder.ToString();
    }

    public string GetQuestionName()
    {
        return QuestionName;
    }
}
