/// <summary>
/// Collection of layout elements that returns Connector entries, clears, adds one or many Item2
/// values, merges two FloatingImage sequences, and finds ParagraphBoundsGroup results by cursor or
/// field.
/// </summary>
internal interface IElementCollection {
    System.Collections.Generic.List<Connector> GetElements();
    void Clear();
    void AddElement(Item2 item);
    void AddElements(System.Collections.Generic.IEnumerable<Item2> items);
    void MergeElements(System.Collections.Generic.IEnumerable<FloatingImage> first, System.Collections.Generic.IEnumerable<FloatingImage> second);
    ParagraphBoundsGroup GetCursor();
    ParagraphBoundsGroup FindElement(FieldPart field);
}
