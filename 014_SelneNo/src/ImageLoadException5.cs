/*
 * An ImageProcessingException subtype with empty, message and serialization constructors, each
 * passing its arguments straight to the base.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;
internal sealed class ImageLoadException5 : ImageProcessingException {
    public ImageLoadException5() {
    }
    public ImageLoadException5(string message) : base(message) {
    }
    protected ImageLoadException5(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
}
