/*
 * Builds an output path by putting version text taken from an input string into a shared base
 * path, and defines a serializable bubble element that stores bubble positions in a grid.
 * BuildOutputPath trims the last 32 characters of the input with TrimTail and derives version text
 * from what remains. It puts that text in place of {Version} in the base path of the instance
 * stored through SetInstance, appends a suffix and drops one trailing slash. BubbleSheetElement
 * keeps a jagged bubble array that AllocateBubbles must create before SetBubble fills any cell.
 */
using System;
using System.Drawing;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;

/// <summary>
/// Each Get/Set pair reads and writes one private field, and nothing is checked or derived when a
/// value is set.
/// </summary>
internal sealed class OutputPathBuilder
{
    private string _invertedPigmentFormat;
    private string _invertedTexture;
    private string _truemarkAttribute;
    private string _paddingForPigment;
    private int _maxTiffSize;
    private string _version;
    /// <summary>
    /// BuildOutputPath reads the base path from this shared instance, which stays null until
    /// SetInstance is called.
    /// </summary>
    private static OutputPathBuilder _instance;

    public string DefaultLabel = "18.18.0.9019";

    public OutputPathBuilder()
    {
        // 300000 ms is five minutes; this value holds until SetTimeoutMilliseconds is called
        // again.
        SetTimeoutMilliseconds(300000);
    }

    public string GetBasePath()
    {
        return _invertedPigmentFormat;
    }

    public void SetBasePath(string value)
    {
        _invertedPigmentFormat = value;
    }

    public string GetReportName()
    {
        return _invertedTexture;
    }

    public void SetReportName(string value)
    {
        _invertedTexture = value;
    }

    public string GetTempFolder()
    {
        return _truemarkAttribute;
    }

    public void SetTempFolder(string value)
    {
        _truemarkAttribute = value;
    }

    public string GetLogPath()
    {
        return _paddingForPigment;
    }

    public void SetLogPath(string value)
    {
        _paddingForPigment = value;
    }

    public int GetTimeoutMilliseconds()
    {
        return _maxTiffSize;
    }

    public void SetTimeoutMilliseconds(int value)
    {
        _maxTiffSize = value;
    }

    public string GetServerUrl()
    {
        return _version;
    }

    public void SetServerUrl(string value)
    {
        _version = value;
    }

    public static OutputPathBuilder GetInstance()
    {
        return _instance;
    }

    public static void SetInstance(OutputPathBuilder value)
    {
        _instance = value;
    }

    internal string BuildOutputPath(string inputJSON)
    {
        string appendedData = TrimTail(inputJSON);
        string version = GetCompressedTemplateVersion(appendedData);

        // The base path comes from the shared instance, not from this object, so SetInstance must
        // already hold a builder whose base path is set.
        string one = OutputPathBuilder.GetInstance().GetBasePath().Replace("{Version}", version);
        string two = one + "<PATH_SUFFIX>";

        // Only one trailing slash is removed, so a path ending in two slashes keeps one.
        if (two.EndsWith("/", StringComparison.Ordinal))
        {
            return two.Substring(0, two.Length - 1);
        }

        return two;
    }

    /// <summary>
    /// For null input this returns the literal {Version}, so the Replace in BuildOutputPath leaves
    /// the base path as it is. Otherwise the result is the first of the three listed strings found
    /// in the text, an @, and then the first of the two tokens found, or the third token if neither
    /// is found. If no listed string matches, Format renders the null as empty and the result
    /// starts with @.
    /// </summary>
    private string GetCompressedTemplateVersion(string one)
    {
        if (one == null)
            return "{Version}";

        var parts = new System.Collections.Generic.List<string> { "203.0.113.10", "203.0.113.20", "203.0.113.30" };

        string matchedVersion = parts.Find(two => one.Contains(two));
        string miniVersion = one.Contains("<TOKEN_A>") ? "<TOKEN_A>" : (one.Contains("<TOKEN_B>") ? "<TOKEN_B>" : "<TOKEN_C>");

        string result = string.Format("{0}@{1}", matchedVersion, miniVersion);
        return result;
    }

    /// <summary>
    /// Drops the last 32 characters of the input. Null or empty input, or input of 32 characters or
    /// fewer, yields null. For example, a 40-character string returns its first 8 characters.
    /// </summary>
    public string TrimTail(string inputJSON)
    {
        if (string.IsNullOrEmpty(inputJSON))
        {
            return null;
        }

        int length = inputJSON.Length;
        int index = length - 32;
        if (0 >= index)
        {
            return null;
        }
        else
        {
            return inputJSON.Substring(0, index);
        }
    }
}

/// <summary>
/// Serialized through its JsonProperty names and orders; Type defaults to Table and is written
/// first.
/// </summary>
internal sealed class BubbleSheetElement : OmrElement
{
    private int _bubbleHeight;
    private int _bubbleWidth;
    private BubbleData[][] _bubbles;
    private string _type = "Table";

    [JsonProperty("BubbleHeight", Order = 7)]
    internal int BubbleHeight
    {
        get
        {
            return _bubbleHeight;
        }
        set
        {
            _bubbleHeight = value;
        }
    }

    [JsonProperty("BubbleWidth", Order = 8)]
    internal int BubbleWidth
    {
        get
        {
            return _bubbleWidth;
        }
        set
        {
            _bubbleWidth = value;
        }
    }

    [JsonProperty("Bubbles", Order = 8)]
    internal BubbleData[][] Bubbles
    {
        get
        {
            return _bubbles;
        }
        set
        {
            _bubbles = value;
        }
    }

    /// <summary>
    /// Replaces any earlier array, so bubbles set before a second call are lost. Each row gets its
    /// own column array, and every cell stays null until SetBubble fills it.
    /// </summary>
    internal void AllocateBubbles(int rows, int columns)
    {
        Bubbles = new BubbleData[rows][];

        for (int index = 0; index < rows; index++)
        {
            Bubbles[index] = new BubbleData[columns];
        }
    }

    internal void SetBubble(string text, int width, int height, int top, int left, int rowPos, int colPos)
    {
        BubbleData temp = new BubbleData()
        {
            Value = text,
            Top = top,
            Left = left,
            IsValid = true
        };

        // rowPos and colPos must lie inside the bounds given to AllocateBubbles. Width and height
        // are shared by the whole element, so each call overwrites them and the last bubble set
        // decides the size for all bubbles.
        Bubbles[rowPos][colPos] = temp;
        BubbleWidth = width;
        BubbleHeight = height;
    }

    /// <summary>
    /// The rectangle's Width, Height, Top and Left map onto the matching arguments of the other
    /// overload.
    /// </summary>
    internal void SetBubble(string name, Rectangle size, int rowPos, int colPos)
    {
        SetBubble(name, size.Width, size.Height, size.Top, size.Left, rowPos, colPos);
    }

    [JsonProperty("Type", Order = 1)]
    internal override string Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }
}
