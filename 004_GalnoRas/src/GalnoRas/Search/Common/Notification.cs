using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>Notification class.</summary>
	[ComVisible(false)]
	public abstract class Notification
	{
		internal abstract bool Send(DocumentMover documentMover);

		/// <summary>Creates a new notification for document rename operation.</summary>
		/// <param name="oldPath">The old path.</param>
		/// <param name="newPath">The new path.</param>
		/// <returns>A new notification for document rename operation.</returns>
		public static Notification CreateRenameNotification(string oldPath, string newPath)
		{
			// A rename is carried by a TextMatchNotification holding both paths. The paths are not
			// checked here.
			return new TextMatchNotification(oldPath, newPath);
		}
	}
}
