/// <summary>
/// Paragraph cursor with Current and IsAtEnd properties, bool MoveNext and MovePrevious, text
/// search returning a NodeRange or an index, and a count.
/// </summary>
internal interface IParagraphCursor
{
    NodeRange Find(string text);

    int GetPosition();

    ZenbeMex.Paragraph Current { get; }

    string Text();

    NodeRange Node();

    bool IsAtEnd { get; }

    bool MoveNext();

    bool MovePrevious();

    int IndexOf(string text);

    int GetCount();
}
