/// <summary>
/// Getter and setter pair over one name string held by the implementer.
/// </summary>
internal interface INamedValue2{string GetName();void SetName(string name);}
