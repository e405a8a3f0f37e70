/// <summary>
/// A drawing database object: the handle it is known by.
/// </summary>
[Tag]
internal interface DatabaseObject
{
    string ObjectHandle { get; set; }
}
