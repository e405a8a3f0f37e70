/// <summary>
/// Builds a GraphicsPath from PathData by creating it with the data's fill mode, then passing
/// Accept a recorder that wraps the new path.
/// </summary>
internal static class GraphicsPathFactory
{
    public static global::System.Drawing.Drawing2D.GraphicsPath CreatePath(global::PathData pathData)
    {
        global::System.Drawing.Drawing2D.GraphicsPath path = new global::System.Drawing.Drawing2D.GraphicsPath(pathData.GetFillMode());
        try
        {
            global::GraphicsPathFactory.PathRecorder recorder = new global::GraphicsPathFactory.PathRecorder(path);
            pathData.Accept(recorder);
            return path;
        }
        catch
        {
            // On any failure the partly built path is disposed before the exception is rethrown,
            // so it is not leaked.
            path.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Holds the target path for the Accept call.
    /// </summary>
    private sealed class PathRecorder : global::IAcceptanceRule
    {
        private readonly global::System.Drawing.Drawing2D.GraphicsPath path;

        public PathRecorder(global::System.Drawing.Drawing2D.GraphicsPath path)
        {
            this.path = path;
        }
    }
}
