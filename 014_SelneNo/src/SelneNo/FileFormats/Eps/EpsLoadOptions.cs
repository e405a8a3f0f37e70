using System;

namespace SelneNo.FileFormats.Eps
{
    /// <summary>
    /// The EPS Load options
    /// </summary>
    [ConfigurationAttribute(FormatKind.Serializable)]
    public class EpsLoadOptions : LoadOptions
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="EpsLoadOptions"/> class.
        ///</summary>
        public EpsLoadOptions()
        {
        }
    }
}
