using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.Dwg.RevHistory
{
    /// <summary>
    /// RevHistory Data
    /// </summary>
    [ComVisible(false)]
    public class RevHistoryData
    {
        /// <summary>
        /// Plain holder with no checks: every setter stores its value as given, and each field
        /// starts at its type default, which is 0 for the four uint values.
        /// </summary>
        private CadAcadVersion version;
        private uint val1;
        private uint val2;
        private uint val3;
        private uint val4;
        /// <summary>
        /// Gets or sets the val1.
        /// </summary>
        /// <value>
        /// The val1.
        /// </value>
        public uint Val1
        {
            get { return this.val1; }
            set { this.val1 = value; }
        }
        /// <summary>
        /// Gets or sets the val2.
        /// </summary>
        /// <value>
        /// The val2.
        /// </value>
        public uint Val2
        {
            get { return this.val2; }
            set { this.val2 = value; }
        }
        /// <summary>
        /// Gets or sets the val3.
        /// </summary>
        /// <value>
        /// The val3.
        /// </value>
        public uint Val3
        {
            get { return this.val3; }
            set { this.val3 = value; }
        }
        /// <summary>
        /// Gets or sets the val4.
        /// </summary>
        /// <value>
        /// The val4.
        /// </value>
        public uint Val4
        {
            get { return this.val4; }
            set { this.val4 = value; }
        }
        /// <summary>
        /// Cad Version
        /// </summary>
        public CadAcadVersion CadVersion
        {
            // Kept apart from Val1 to Val4; setting the version never changes those values, nor
            // they it.
            get { return this.version; }
            set { this.version = value; }
        }
    }
}
