using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Aspose.OMR.Model;

/// <summary>
/// Combines the <see cref="Bubble"/> objects of a question and computes its answer from the filled ones
/// 
/// <para>
/// Also keeps the label it was created with, available through <see cref="GetLabel"/>
/// </para>
/// </summary>
internal sealed class QuestionElement : IOmrElement
{
    private readonly string fileName;
    private List<Bubble> bubbles;
    private string questionName;
    private int sortWeight = 50;

    internal QuestionElement(string fileName)
    {
        this.fileName = fileName;
    }

    internal List<Bubble> GetBubbles() => bubbles;

    internal void SetBubbles(List<Bubble> value) => bubbles = value;

    /// <inheritdoc/>
    public int SortWeight { get => sortWeight; set => sortWeight = value; }

    /// <inheritdoc/>
    public string QuestionName { get => questionName; set => questionName = value; }

    /// <inheritdoc/>
    public string GetAnswer()
    {
        // The answer combines every filled bubble, so a multiselect group can yield sums or joined
        // text.
        var activeBubbles = GetBubbles().Where(x => x.IsFilled);
        string writtenResult;
        float mathResult = 0;
        string stringResult = string.Empty;
        int ammountOfParsed = 0;
        foreach (var item in activeBubbles)
        {
            if (TryParse(item.Value, out float result))
            {
                // Numeric values are added up and other values are joined. Example: filled "1",
                // "2", "A" give "3A"; nothing filled gives an empty string.
                mathResult += result;
                ammountOfParsed++;
            }
            else
            {
                stringResult += item.Value;
            }
        }
        {
            if (ammountOfParsed > 0)
            {
                writtenResult = $"{mathResult}{stringResult}";
            }
            else
            {
                writtenResult = stringResult ?? string.Empty;
            }
            return writtenResult;
        }
    }

    /// <inheritdoc/>
    public string GetCsv()
    {
        StringBuilder builder = new();
        // The list separator comes from the current culture, so the CSV delimiter depends on the
        // machine, such as ';' in many European locales.
        string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        string quote = "\"";

        builder.Append(QuestionName);
        builder.Append(separator);
        // The answer is quoted, and quotes inside it are doubled.
        builder.Append(quote);
        builder.Append(GetAnswer()?.Replace(quote, quote + quote));
        builder.Append(quote);

        return builder.ToString();
    }

    /// <summary>
    /// Gets the label this element was created with
    /// </summary>
    public string GetLabel()
    {
        return fileName;
    }

    private bool TryParse(string toParse, out float result)
    {
        // Uses the current culture, so "1.5" and "1,5" parse differently from one machine to
        // another.
        bool succeed = float.TryParse(toParse, out result);
        if (succeed)
        {
            return true;
        }
        if (!toParse.Contains('/') && !toParse.Contains('\\'))
        {
            return false;
        }
        float suma;
        float temporalResult;
        {
            // A fraction divides left to right from the first part: "3/4" gives 0.75,
            // "8/2/2" gives 2. A zero after a zero first part stays 0, and a zero divisor later
            // gives Infinity.
            string[] individual = toParse.Split('/', '\\');
            suma = 0;
            foreach (var item in individual)
            {
                succeed = float.TryParse(item, out temporalResult);
                if (!succeed)
                {
                    return false;
                }
                if (suma == 0 && temporalResult != 0 && item == individual[0])
                {
                    suma = temporalResult;
                }
                else if (suma != 0)
                {
                    suma /= temporalResult;
                }
            }
            result = suma;
            return true;
        }
    }
}
