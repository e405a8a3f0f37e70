namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    ///	E-mail type specified as "internet", "x_400" or "pref"
    /// </summary>    
    public class Email
    {
        #region Fields

        /// <summary>
        /// Address, Subject and Body start null and are stored exactly as given. No check is made
        /// that Address holds a valid e-mail address.
        /// </summary>
        private string address;
        private string subject;
        private string body;
        #endregion

        #region Constructors

        /// <summary>		
        /// Default constructor
        /// </summary>
        public Email()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Return or set address
        /// </summary>
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }
        /// <summary>
        /// Return or set subject
        /// </summary>
        public string Subject
        {
            get { return this.subject; }
            set { this.subject = value; }
        }
        /// <summary>
        /// Return or set body
        /// </summary>
        public string Body
        {
            get { return this.body; }
            set { this.body = value; }
        }
        #endregion
    }
}
