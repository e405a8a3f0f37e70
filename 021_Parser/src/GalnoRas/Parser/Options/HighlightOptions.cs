using System;
namespace GalnoRas.Parser.Options;
/// <summary>
/// Specifies options for highlighting keywords.
/// </summary>
public sealed class HighlightOptions
{
    /// <summary>
    /// A null value means no limit on fragment length.
    /// </summary>
    private int? maxLength;

    /// <summary>
    /// A null value means no limit on keyword count.
    /// </summary>
    private int? wordCount;

    private bool lineLimited;

    /// <summary>
    /// Gets or sets maximal length of text fragment.
    /// Ignored when both <see cref="P:GalnoRas.Parser.Options.HighlightOptions.WordCount" /> and <see cref="P:GalnoRas.Parser.Options.HighlightOptions.IsLineLimited" /> are null/false.
    /// </summary>
    public int? MaxLength
    {
        get
        {
            return maxLength;
        }
        set
        {
            maxLength = value;
        }
    }

    /// <summary>
    /// Gets or sets maximal number of keywords that fit to highlighted string.
    /// Ignored when both <see cref="P:GalnoRas.Parser.Options.HighlightOptions.MaxLength" /> and <see cref="P:GalnoRas.Parser.Options.HighlightOptions.IsLineLimited" /> are null/false.
    /// </summary>
    public int? WordCount
    {
        get
        {
            return wordCount;
        }
        set
        {
            wordCount = value;
        }
    }

    /// <summary>
    /// Gets or sets value to highlight only one line that contains keyword and ignore <see cref="P:GalnoRas.Parser.Options.HighlightOptions.MaxLength" /> and <see cref="P:GalnoRas.Parser.Options.HighlightOptions.WordCount" /> parameters.
    /// </summary>
    public bool IsLineLimited
    {
        get
        {
            return lineLimited;
        }
        set
        {
            lineLimited = value;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.HighlightOptions" /> class.
    /// </summary>
    /// <param name="maxLength">Maximal length of text fragment.
    /// Ignored when both <paramref>
    ///                             <name>wordCount</name>
    ///                         </paramref> and <paramref>
    ///                                             <name>isLineLimited</name>
    ///                                         </paramref> are null/false.</param>
    /// <param name="wordCount">Maximal number of keywords that fit to highlighted string.
    /// Ignored when both <paramref>
    ///                             <name>maxLength</name>
    ///                         </paramref> and <paramref>
    ///                                             <name>isLineLimited</name>
    ///                                         </paramref> are null/false.</param>
    /// <param name="isLineLimited">Value to highlight only one line that contains keyword and ignore <paramref>
    ///                                                                                                     <name>maxLength</name>
    ///                                                                                                 </paramref> and <paramref>
    ///                                                                                                                     <name>wordCount</name>
    ///                                                                                                                 </paramref> parameters.</param>
    /// <exception cref="T:System.ArgumentException">Some parameters are invalid.</exception>
    public HighlightOptions(int? maxLength, int? wordCount, bool isLineLimited)
    {
        // At least one of the three settings must be given. With all of them null or false, there
        // is nothing to bound the fragment.
        if (!maxLength.HasValue && !wordCount.HasValue && !isLineLimited)
        {
            throw new ArgumentException("Argument can't be empty.");
        }

        // Zero is accepted; only negative values are rejected.
        if (maxLength.HasValue && maxLength.Value < 0)
        {
            throw new ArgumentException("Argument cannot be less than zero.");
        }

        if (wordCount.HasValue && wordCount.Value < 0)
        {
            throw new ArgumentException("Argument cannot be less than zero.");
        }

        // The checks above run only in this constructor. The public setters assign values as they
        // are, so setting all three to null or false afterwards is not rejected here.
        MaxLength = maxLength;
        WordCount = wordCount;
        IsLineLimited = isLineLimited;
    }

    internal NullableRange ToInternalOptions()
    {
        // This passes the current property values, including any set after construction.
        return new NullableRange(MaxLength, WordCount, IsLineLimited);
    }
}
