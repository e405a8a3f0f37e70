/*
 * Handler signature taking a sender and CommentEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CommentEventHandler(object sender, CommentEventArgs e);
}
