/*
 * Gathers input bytes as ASCII text on top of BytePatternNode's matching. The constructor installs
 * one primary pattern from the string table and no secondary patterns. Any single byte the static
 * regex accepts counts as a match that consumes no pattern bytes. Every byte passed to
 * AdvanceCounter is appended to a buffer, and NotifyOwner publishes that buffer as the text.
 */
using System.Text;
using System.Text.RegularExpressions;

    internal sealed class AsciiTokenFilter : BytePatternNode
    {
        string _comment;
StringBuilder _buffer;
        public AsciiTokenFilter(BytePatternNode parent, byte[] data) : base(parent, data)
        {
            secondaryPatterns = new byte[0][];
            primaryPatterns = new[] { Encoding.ASCII.GetBytes(StringTable.GetString(1522931482)) };
            _buffer = new StringBuilder();
        }

        static Regex validatorIfMatchFailed = new Regex(StringTable.GetString(1522870005), RegexOptions.Compiled);

        public string GetText()
        {
            return _comment;
        }

        public void SetText(string value)
        {
            _comment = value;
        }

        public override void ResetState()
        {
            _comment = null;
            _buffer = new StringBuilder();

            base.ResetState();
        }

        protected override bool TryMatchAt(int index, out byte[] skipBoxName, out int cursorPosition)
        {
            // Only the single byte at index is tested, and under ASCII decoding any byte above 127
            // reaches the regex as '?'.
            if (validatorIfMatchFailed.IsMatch(Encoding.ASCII.GetString(new[] { input[index] })))
            {
                cursorPosition = index;
                skipBoxName = new byte[0];
                return true;
            }

            return base.TryMatchAt(index, out skipBoxName, out cursorPosition);
        }

        protected override void AdvanceCounter(int index)
        {
            _buffer.Append(Encoding.ASCII.GetString(new[] { input[index] }));

            base.AdvanceCounter(index);
        }

        protected override void NotifyOwner()
        {
            // The collected text becomes visible through GetText only here; after ResetState it
            // stays null until this runs.
            _comment = _buffer.ToString();
            base.NotifyOwner();
        }
    }
