namespace Aspose.Rendering
{
    /// <summary>
    /// Where a link jumps to.
    /// </summary>
    public enum GarmenixJumpType
    {
        NoJump,
        NextPage,
        PreviousPage,
        FirstPage,
        LastPage,
        LastSlideViewed,
        EndShow,
        PageNum
    }
}
