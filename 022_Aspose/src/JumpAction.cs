/*
 * Base for actions that a PdfWriter executes. FromJump maps a jump link to a concrete action, and
 * FromName wraps a name. A link of kind 0 becomes a named-element action when it is not internal
 * and a dictionary-key action when it is; other kinds are chosen by jump type.
 */
using Aspose.Rendering;

internal abstract class JumpAction
{
    public static JumpAction FromJump(JumpLink a)
    {
        if (a.GetKind() == 0)
        {
            if (a.IsInternal() == false)
            {
                return new NamedElementWriter(a.GetDestination());
            }
            return new DictionaryKeyLoader(a.GetDestination());
        }

        switch (a.GetJumpType())
        {
            case GarmenixJumpType.NoJump:
                return new DictionaryKeyLoader(a.GetDestination());
            case GarmenixJumpType.PageNum:
                // The stored page number is raised by one here, so page 0 becomes 1.
                return new IdentifiedResourceBinder(a.GetPageNumber() + 1);
            case GarmenixJumpType.NextPage:
                return TagWriter.CreateFirstVariant();
            case GarmenixJumpType.PreviousPage:
                return TagWriter.CreateSecondVariant();
            case GarmenixJumpType.FirstPage:
                return TagWriter.CreateThirdVariant();
            case GarmenixJumpType.LastPage:
            case GarmenixJumpType.EndShow:
                return TagWriter.CreateFourthVariant();
            case GarmenixJumpType.LastSlideViewed:
                return TagWriter.CreateFifthVariant();
            // An unlisted jump type yields null, so callers must check the result before calling
            // Execute.
            default:
                return null;
        }
    }

    public static JumpAction FromName(string a)
    {
        return new NamedElementWriter(a);
    }

    [AutoporterFlag(true)]
    public abstract void Execute(PdfWriter a);
}
