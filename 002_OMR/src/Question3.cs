using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;

/// <summary>
/// A scored question with a shared bubble size, serialised with Type first.
/// </summary>
internal sealed class Question3 : OmrElement
{
    private int thickness;

    private int height;

    private List<AnswerScore> bubbles = new List<AnswerScore>();

    private string type = StringResolver.Lookup(-1098470441);

    [JsonProperty("BubbleHeight", Order = 7)]
    internal int BubbleHeight
    {
        get
        {
            // BubbleHeight uses the field named thickness, and BubbleWidth uses height; the JSON
            // names follow the properties.
            return thickness;
        }
        set
        {
            thickness = value;
        }
    }

    [JsonProperty("BubbleWidth", Order = 8)]
    internal int BubbleWidth
    {
        get
        {
            return height;
        }
        set
        {
            height = value;
        }
    }

    [JsonProperty("Bubbles", Order = 10)]
    internal List<AnswerScore> Bubbles
    {
        get
        {
            return bubbles;
        }
        set
        {
            bubbles = value;
        }
    }

    [JsonProperty("Type", Order = 1)]
    internal override string Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    internal void AddBubble(string name, Rectangle bounds, int score, bool isPositive)
    {
        AnswerScore bubble = new AnswerScore()
        {
            Left = bounds.Left,
            Top = bounds.Top,
            Value = name,
            IsValid = true,
            IsPositive = isPositive,
            Score = score,
        };
        // Every added bubble overwrites the shared size, so the last bounds added set it for all
        // bubbles.
        BubbleHeight = bounds.Height;
        BubbleWidth = bounds.Width;

        Bubbles.Add(bubble);
    }
}
