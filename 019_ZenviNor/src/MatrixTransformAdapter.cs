/// <summary>
/// Wraps a MatrixTransform DTO and turns its Matrix string into a Transform2 the first time
/// GetTransform is called, caching the result.
/// </summary>
internal sealed class MatrixTransformAdapter : TreeNode8
{
    private Transform2 transform;

    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.MatrixTransform matrixTransform;

    internal MatrixTransformAdapter(ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.MatrixTransform matrixTransform, TreeNode8 parent)
        : base(parent)
    {
        if (matrixTransform == null)
        {
            // The parameter name passed to the exception comes from the resource table.
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923397953));
        }
        this.matrixTransform = matrixTransform;
    }

    internal Transform2 GetTransform()
    {
        // Only a non-null result is cached, so an empty or rejected matrix string is parsed again
        // on every call, and the method returns null each time.
        if (transform == null)
        {
            if (matrixTransform != null)
            {
                if (!string.IsNullOrEmpty(matrixTransform.Matrix))
                {
                    TransformStringParser parser = new TransformStringParser();
                    // A new parser is used on each attempt, and its GetTransform is read only
                    // after IsValidName accepts the string.
                    if (parser.IsValidName(matrixTransform.Matrix))
                    {
                        transform = parser.GetTransform();
                    }
                }
            }
        }
        return transform;
    }
}
