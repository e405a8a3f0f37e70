namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    ///	Address type specified as "home" or "work"
    /// </summary>
    public class Address
    {
        #region Fields

        /// <summary>
        /// All parts are optional and start null, and nothing is validated. ZIP is a string, so
        /// leading zeros and letters are kept as given.
        /// </summary>
        private string street;
        private string city;
        private string state;
        private string zIP;
        private string country;

        #endregion

        #region Constructors

        /// <summary>		
        /// Default constructor
        /// </summary>
        public Address()
        {
        }
        #endregion

        #region Propertes

        /// <summary>
        /// Return or set street
        /// </summary>
        public string Street
        {
            get { return this.street; }
            set { this.street = value; }
        }
        /// <summary>
        /// Return or set city
        /// </summary>
        public string City
        {
            get { return this.city; }
            set { this.city = value; }
        }
        /// <summary>
        /// Return or set state
        /// </summary>
        public string State
        {
            get { return this.state; }
            set { this.state = value; }
        }

        /// <summary>
        /// Return or set ZIP
        /// </summary>
        public string ZIP
        {
            get { return this.zIP; }
            set { this.zIP = value; }
        }
        /// <summary>
        /// Return or set country
        /// </summary>
        public string Country
        {
            get { return this.country; }
            set { this.country = value; }
        }
        #endregion
    }
}
