using ZenviNor.FileFormats.CF2;
using ZenviNor.FileFormats.CF2.TypeDObject;
using ZenviNor.FileFormats.CF2.TypeFObject;

namespace ZenviNor.FileFormats.CF2
{
    /// <summary>
    /// This class describes Lines Output object.
    /// </summary>
    public class CF2LinesOutputDescribing : CF2OutputDescribing
    {
        /// <summary>
        /// Initializes a new instance of the CF2LinesOutputDescribing class.
        /// </summary>
        public CF2LinesOutputDescribing()
        {
            // Tags this instance as the lines-output record, so code that reads typeDElement
            // treats it as that kind.
            this.typeDElement = CF2TypeDElement.LinesOutputDescribing;
        }
    }
}
