namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// MailStorageOptions allow to specify options for mail storage files
    /// </summary>
	public class MailStorageOptions
	{
		/// <summary>
		/// Returns or accepts filter by text in email properties (text-filter option)		    
        /// </summary>
        public string TextFilter { get; set; }

	    /// <summary>
	    /// Returns or accepts filter by email address in email properties (address-filter option)		    
	    /// </summary>
		public string AddressFilter { get; set; }
				
		/// <summary>
		/// Returns or accepts maximum amount of emails taken from the storage (max option)		    
		/// </summary>
		public int MaxItems { get; set; }
	 }

}
