namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents a component to handle loading external resources.
    /// For example, email attachments such as images or documents.
    /// </summary>
    public class ExternalResourceHandler
    {
        /// <summary>
        /// Called when external resource is loading.
        /// You can use this method to skip the loading or change the load parameters.
        /// Or you can relocate the resource to a faster distributed storage and return data for the loading.
        /// </summary>
        public virtual void OnLoading(ExternalResourceLoadingArgs args)
        {
        }
    }
}
