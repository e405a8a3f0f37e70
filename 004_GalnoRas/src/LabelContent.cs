using System;

internal sealed class LabelContent : OptionsBase
{
    private string _content;

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelContent" /> class.
    /// </summary>
    /// <param name="content">Label text.</param>
    public LabelContent(string content)
        : base(ElementKind2.Label)
    {
        // Null content is stored as an empty string, so Content is never null.
        this.Content = content ?? String.Empty;
    }

    public string Content
    {
        get { return _content; }
        private set { _content = value; }
    }
}
