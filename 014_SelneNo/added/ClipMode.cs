/// <summary>
/// Which part of a shape a clip keeps or where it is placed.
/// </summary>
internal enum ClipMode
{
    Inside,
    Outside,
    Center
}
