/*
 * A sheet element serialized to JSON that holds a list of AnswerSheet2 questions. Type is ordered
 * first and Questions seventh through JsonProperty. AddQuestion creates a question with the given
 * name, appends it and returns it so the caller can fill it.
 */
using System.Collections.Generic;
using Aspose.OMR;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;

internal sealed class QuestionSheet : OmrElement
{
    private List<AnswerSheet2> _questions = new List<AnswerSheet2>();

    /// <summary>
    /// Type defaults to the MARK_OMR_TEMPLATE constant and is serialized first.
    /// </summary>
    private string _type = ConstantsHolder.MARK_OMR_TEMPLATE;

     [JsonProperty(nameof(Questions), Order = 7)]
    internal List<AnswerSheet2> Questions 
    {
        get { return this._questions;}
        // Assigning null here makes a later AddQuestion throw, because AddQuestion appends to this
        // list directly.
        set => _questions = value;
    }

    [JsonProperty(nameof(Type), Order = 1)]
    internal override string Type
    {
        get { return this._type;}
        set => _type = value;
    }

    internal AnswerSheet2 AddQuestion(string elementName)
    {
        AnswerSheet2 element = new AnswerSheet2() { Name = elementName };
        Questions.Add(element);
        return element;
    }
}
