/// <summary>
/// Getter and setter pair for one label string; implementations decide storage and validation.
/// </summary>
internal interface ILabelledText{string GetLabel();void SetLabel(string label);}
