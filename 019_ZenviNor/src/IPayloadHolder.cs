/// <summary>
/// Gets and sets a Matrix4 content value.
/// </summary>
internal interface IPayloadHolder
{
    Matrix4 GetContent();
    void SetContent(Matrix4 p0);
}
