using System.Linq;
using System.Text;

/// <summary>
/// Token for a single '/' character.
/// </summary>
internal sealed class SlashToken : ValueKind3
{
    internal SlashToken() : base(ElementKind.Slash, '/')
    {
    }

    internal override void AppendTo(StringBuilder builder)
    {
        builder.Append('/');
    }
}
