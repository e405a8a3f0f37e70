/// <summary>
/// The animated PNG chunk kinds: animation control, frame control and frame data.
/// </summary>
internal enum AnimationFormat
{
    acTL,
    fcTL,
    fdAT
}
