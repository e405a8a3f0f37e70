using System;
using System.Globalization;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Receiver of notification messages that combines several child receivers.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public class CompositeNotificationReceiver : INotificationReceiver
	{
		/// <summary>
		/// Copied in the constructor, so later changes to the caller's array do not add or remove
		/// receivers.
		/// </summary>
		private readonly INotificationReceiver[] _receivers;
		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="receivers">Constructor of the collection of child notification receivers. Cannot be <c>null</c>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="receivers"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentException">One of the elements of the <paramref name="receivers"/> is <c>null</c>.</exception>
		public CompositeNotificationReceiver(params INotificationReceiver[] receivers)
		{
			if (receivers == null)
				throw new ArgumentNullException("receivers");
			// The null check runs per element before storing, so an array with a null entry fails
			// with its index and no object is built.
			_receivers = new INotificationReceiver[receivers.Length];
			for (int i = 0; i < receivers.Length; i++)
			{
				if (receivers[i] == null)
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Receiver at index {0} is null.", i));
				_receivers[i] = receivers[i];
			}
		}
		#region INotificationReceiver Members
		/// <summary>
		/// Processes notification about an error.
		/// </summary>
		/// <param name="message">Processed message. Cannot be <c>null</c>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="message"/> is <c>null</c>.</exception>
		public void ProcessMessage(NotificationMessage message)
		{
			// Receivers are called in constructor order; an exception from one stops the rest from
			// seeing the message.
			foreach (INotificationReceiver receiver in _receivers)
				receiver.ProcessMessage(message);
		}
		#endregion
	}
}
