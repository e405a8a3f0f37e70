/*
 * A byte source that stores a handler, a label and an enabled flag through plain accessors. Its
 * byte reading ignores all three.
 */
namespace Aspose.PSD
{
    internal sealed class EntryRecord : ByteSource
    {
        private EntryHandler handler;
        private string label;
        private bool isEnabled;

        public EntryRecord()
        {
        }

        public EntryHandler GetHandler()
        {
            return this.handler;
        }

        public void SetHandler(EntryHandler a)
        {
            this.handler = a;
        }

        public string GetLabel()
        {
            return this.label;
        }

        public void SetLabel(string a)
        {
            this.label = a;
        }

        public bool GetIsEnabled()
        {
            return this.isEnabled;
        }

        public void SetIsEnabled(bool a)
        {
            this.isEnabled = a;
        }

        #region Override of ByteSource

        /// <summary>
        /// Always returns 1 without consuming anything, whatever the record's state, so repeated
        /// reads give the same value.
        /// </summary>
        public override byte ReadByte()
        {
            return 1;
        }

        #endregion
    }
}
