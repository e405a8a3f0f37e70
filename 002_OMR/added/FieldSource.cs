/// <summary>
/// What a reference point of the layout marks: a page corner or the rotation marker.
/// </summary>
internal enum FieldSource
{
    Corner,
    Rotation
}
