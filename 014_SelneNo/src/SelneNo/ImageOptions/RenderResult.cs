/*
 * Carries the outcome of a render as a settable error code and message. A new instance holds the
 * enum's zero value and a null message until they are assigned.
 */
namespace SelneNo.ImageOptions
{
    public class RenderResult
    {
        private RenderErrorCode renderCode;
        private string message;

        public string Message 
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        public RenderErrorCode RenderCode
        { 
            get
            {
                return this.renderCode;
            }
            set
            {
                this.renderCode = value;
            }
        }
    }
}
