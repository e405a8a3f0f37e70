/*
 * Declares an empty internal sealed class with no members.
 */
namespace Aspose.Drawing
{
    internal sealed class ReservedHelper
    { 
    }
}
