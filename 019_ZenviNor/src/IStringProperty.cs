/// <summary>
/// Getter and setter pair over one string value held by the implementer.
/// </summary>
internal interface IStringProperty{string GetValue();void SetValue(string value);}
