namespace GalnoRas.Signature.Domain.Extensions
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event extension - Represents event details.
    /// </summary>
    [ComVisible(false)]
    public sealed class Event
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Event" /> class.
        /// </summary>
        public Event()
        {
            // Defaults to the current UTC time. Two events with identical text fields are unequal
            // if created at different ticks and StartDate is left unset.
            this.StartDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Checks if the objects are equal. 
        /// </summary>
        /// <param name="obj">The other object to compare with.</param>
        /// <returns>Returns result of comparison.</returns>
        public override bool Equals(object obj)
        {
            Event otherObject = obj as Event;

            // DateTime equality compares ticks and ignores Kind, so a UTC and a local value with
            // the same ticks match. A null EndDate equals only null.
            bool retVal = otherObject != null
               && this.Title == otherObject.Title
               && this.Description == otherObject.Description
               && this.Location == otherObject.Location
               && this.StartDate == otherObject.StartDate
               && this.EndDate == otherObject.EndDate;

            return retVal;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Hashes on Title alone, which matches Equals because equal events share a Title. A
            // null Title gives 0.
            return this.Title?.GetHashCode() ?? 0;
        }
    }
}
