using System.Collections.Generic;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;

/// <summary>
/// A group of scored questions, serialised with Type first and the list at Order 7.
/// </summary>
internal sealed class AnswerSheet2 : OmrElement
{
    private List<Question3> scoreAnswers = new List<Question3>();

    private string type = StringResolver.Lookup(-1098470505);

    [JsonProperty("ScoreAnswers", Order = 7)]
    internal List<Question3> ScoreAnswers {
        get {
            return scoreAnswers;
        }
        set {
            scoreAnswers = value;
        }
    }

    [JsonProperty("Type", Order = 1)]
    internal override string Type {
        get {
            return type;
        }
        set {
            type = value;
        }
    }
    /// <summary>
    /// Each new question starts with an empty bubble list and is appended in the order of the
    /// calls.
    /// </summary>
    internal Question3 AddQuestion(string name)
    {
        Question3 s = new Question3()
        {
            Name = name,
            Bubbles = new List<AnswerScore>()
        };
        ScoreAnswers.Add(s);
        return s;
    }
}
