/*
 * A text stamp subclass that always starts with empty text.
 */
using DraneZo;

namespace MFiles.DocUtils
{
    class XStamp : TextStamp
    {
        public XStamp() : base("")
        {

        }
    }
}
