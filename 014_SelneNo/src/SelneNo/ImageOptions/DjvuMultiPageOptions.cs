using Newtonsoft.Json;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Provides options for processing of multipage images.    
    /// </summary>
    [global::Newtonsoft.Json.JsonObject(MemberSerialization.OptIn)]
    public class DjvuMultiPageOptions : MultiPageOptions
    {
        /// <inheritdoc />
        protected override void CheckModeAvailability(MultiPageMode mode)
        {
        }
    }
}
