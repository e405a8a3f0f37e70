/// <summary>
/// Extends ICadDocument with paired getters and setters for position, scale factor and label.
/// </summary>
internal interface IGeometryItem:ICadDocument{Vector3D2 GetPosition();void SetPosition(Vector3D2 position);double GetScale();void SetScale(double scale);string GetLabel();void SetLabel(string label);}
