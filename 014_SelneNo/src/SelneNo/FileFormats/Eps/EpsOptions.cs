using System;

using SelneNo.FileFormats.Eps.Consts;

namespace SelneNo.FileFormats.Eps
{
    /// <summary>
    /// <para>The options significant for EPS-image format.</para>
    /// </summary>
    /// <example>
    /// <code lang="CS">
    /// <![CDATA[
    ///  EpsOptions eps = new EpsOptions();
    ///  eps.SubType = EpsType.Postscript;
    /// ]]>
    /// </code>
    /// </example>
    [ConfigurationAttribute(FormatKind.Serializable)]
    public class EpsOptions : ImageOptionsBase
    {
        /// <summary>
        /// Defaults to the first EpsType member (value zero) until set.
        /// </summary>
        private EpsType subType;

        /// <summary>
        /// Initializes a new instance of the <see cref="EpsOptions"/> class. 
        /// </summary>
        public EpsOptions()
        {
        }

        /// <summary>
        /// Gets or sets EPS sub-type.
        /// </summary>
        [SerializedAttribute]
        public EpsType SubType
        {
            // Plain field access with no validation, so any EpsType value, including undefined
            // numeric casts, is stored as given.
            get { return subType; }
            set { subType = value; }
        }
    }
}
