/*
 * An EnumWrapper built on a new EnumTypeMapping; it adds no members.
 */
namespace ZenbeMex.Model
{
    using ZenbeMex;

    internal sealed class JustificationTypeWrapper : EnumWrapper
    {
        public JustificationTypeWrapper() : base(new EnumTypeMapping())
        {
        }
    }
}
