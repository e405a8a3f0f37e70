/// <summary>
/// Three alignments, near, center and far, stored as uint values 0, 1 and 2.
/// </summary>
internal enum ColorRecord : uint
{
	StringAlignmentNear,
	StringAlignmentCenter,
	StringAlignmentFar
}
