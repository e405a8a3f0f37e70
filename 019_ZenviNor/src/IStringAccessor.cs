/// <summary>
/// Getter and setter pair over one text string held by the implementer.
/// </summary>
internal interface IStringAccessor{string GetText();void SetText(string text);}
