// How Document.AppendDocument treats the styles of the appended document.
namespace ZenbeMex
{
    public enum ImportFormatMode
    {
        /// <summary>Content takes the destination's style of the same name.</summary>
        UseDestinationStyles,
        /// <summary>A source style that differs from the destination's comes in under a new name.</summary>
        KeepSourceFormatting,
        /// <summary>As KeepSourceFormatting: only styles that differ are copied.</summary>
        KeepDifferentStyles
    }
}
