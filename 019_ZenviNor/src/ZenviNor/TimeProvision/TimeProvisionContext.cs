using System.Runtime.InteropServices;

namespace ZenviNor.TimeProvision
{
    /// <summary>
    /// Represents the context for the time in order to provide specific timestamp for file saving
    /// </summary>
    [ComVisible(false)]
    public class TimeProvisionContext : System.IDisposable
    {
        /// <summary>
        /// Constructs and initializes an instance of <see cref="TimeProvisionContext"/>
        /// </summary>
        /// <param name="time">The desired or needed time</param>
        /// <param name="type">The type of the context time settings.</param>
        public TimeProvisionContext(System.DateTime time, TimeProvisionType type)
        {
            // The context takes effect as soon as the object is built and lasts until Dispose.
            // Wrap the save in a using block.
            TimeProvisionProvider.SetContext(new TimeProvisionInfo(time, type));
        }

        /// <summary>
        /// Method that clean resourcec.
        /// </summary>
        public void Dispose()
        {
            // No earlier context is kept, so disposing an inner scope does not bring back an outer
            // scope's time.
            TimeProvisionProvider.ClearContext();
        }
    }
}
