/// <summary>
/// A named CAD object. Its implementers share no member: the handle setter its two callers use
/// (SetLayerName) stands only on CadDocumentBase, so those callers stay out until the rest is found.
/// </summary>
internal interface CadNamedObject
{
}
