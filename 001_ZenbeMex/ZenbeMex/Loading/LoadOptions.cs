// How a ZenbeMex document is read: its format, and the password of a protected file.
namespace ZenbeMex.Loading
{
    public class LoadOptions
    {
        public LoadOptions()
        {
        }

        public LoadOptions(string password)
        {
            Password = password;
        }

        /// <summary>
        /// Auto tells the format from the content.
        /// </summary>
        public LoadFormat LoadFormat { get; set; }

        public string Password { get; set; }
    }
}
