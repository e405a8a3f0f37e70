/*
 * Represents one recognized character as a TextElement<char>, adding only a summary of the
 * character, its X and Y position and its size.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class Character : TextElement<char>
    {
        public override string ToString()
        {
            return string.Format("Character '{0}' X={1} Y={2} {3}x{4}px.", new object[] { base.Value, base.X, base.Y, base.Width, base.Height });
        }
    }
}
