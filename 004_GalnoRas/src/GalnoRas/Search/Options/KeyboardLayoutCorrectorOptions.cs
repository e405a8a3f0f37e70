/*
 * Carries one on/off switch for keyboard layout correction. The switch is off by default and is
 * stored in a stream as a single bool, which the internal stream constructor reads back.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class KeyboardLayoutCorrectorOptions
    {
        private bool enabled;
        internal KeyboardLayoutCorrectorOptions(Stream stream)
        {
            Enabled = BinarySerializer.ReadBool(stream);
        }
        internal KeyboardLayoutCorrectorOptions()
        {
            Enabled = false;
        }
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
        internal void Serialize(Stream stream)
        {
            BinarySerializer.Write(Enabled, stream);
        }
    }
}
