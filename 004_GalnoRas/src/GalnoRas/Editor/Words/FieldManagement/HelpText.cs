/*
 * Holds a Text string and a UseOwn flag, defaulting to null and false.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    [ComVisible(false)]
    public sealed class HelpText
    {
        public bool UseOwn { get; set; }

        public string Text { get; set; }
    }
}
