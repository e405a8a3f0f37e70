namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// OutlookOptions allow to specify options for Outlook files
    /// </summary>
    public class OutlookOptions
	{

		/// <summary>
		/// Returns or accepts name of the folder content of which should be included into the resulting file (/outlook/folder option)		
		/// </summary>		
		public string Folder { get; set; }

		/// <summary>
		/// Returns or accepts filter by text in email properties (/outlook/text-filter option) 		    
		/// </summary>
		public string TextFilter { get; set; }

		/// <summary>
		/// Returns or accepts filter by email address in email properties (/outlook/address-filter option) 			    
		/// </summary>
		public string AddressFilter { get; set; }

        /// <summary>
        /// Returns or accepts maximum amount of emails taken from each folder (max-n-item-in-folder option, default value is 50) 		    
        /// </summary>
        public int MaxItemsInFolder { get; set; } = 50;
	}

}
