/*
 * Declares an empty sealed class marked with Label, having no members.
 */
using System.Runtime.CompilerServices;
using SelneNo.System.Text;
[Label]
internal sealed class EmptyDescriptor2
{
}
