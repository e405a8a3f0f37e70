/*
 * Holds one boolean, false until set, exposed only through internal get and set methods.
 */
namespace Aspose.PSD
{
    internal sealed class FlagHolder2
    {
        private bool flagValue;

        public FlagHolder2()
        {
        }

        internal bool GetFlagValue()
        {
            return this.flagValue;
        }
        internal void SetFlagValue(bool a)
        {
            this.flagValue = a;
        }
    }
}
