/*
 * Holds the settings used when a document is opened: a password, a switch for external resources,
 * and internal state such as permissions, a resource context, a file type, a retry count and a
 * ratio. Accumulate ties the two numeric stores together: it records a value with the usage
 * tracker, then adds it both to this instance's ratio and to a static total that every LoadOptions
 * instance shares. The static constructor zeroes that total once, before the type is first used,
 * and each instance constructor zeroes its own retry count and ratio.
 */
using GalnoRas.Signature.Domain;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public class LoadOptions
	{
		private string password;

		/// <summary>
		/// Starts as true, so external resources are loaded unless a caller turns this off.
		/// </summary>
		private bool loadExternalResources = true;

		private Permissions? permissions;

		private DocumentFormat2 resourceContext;

		private FileType fileType;

		private int retryCount;

		private double ratio;

		private bool configured;

		/// <summary>
		/// Static, so every instance adds into the same total; ResetRatio leaves it untouched.
		/// </summary>
		private static double totalAmount;

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public bool LoadExternalResources
		{
			get
			{
				return loadExternalResources;
			}
			set
			{
				loadExternalResources = value;
			}
		}

		/// <summary>
		/// There is no public setter; only the internal SetPermissions changes this value.
		/// </summary>
		public Permissions? Permissions
		{
			get
			{
				return permissions;
			}
		}

		public LoadOptions()
		{
			SetRetryCount(0);
			SetRatio(0.0);
		}

		static LoadOptions()
		{
			SetTotalAmount(0.0);
		}

		internal void SetPermissions(Permissions? value)
		{
			permissions = value;
		}

		internal DocumentFormat2 GetResourceContext()
		{
			return resourceContext;
		}

		internal void SetResourceContext(DocumentFormat2 value)
		{
			resourceContext = value;
		}

		internal FileType GetFileType()
		{
			return fileType;
		}

		internal void SetFileType(FileType value)
		{
			fileType = value;
		}

		internal int GetRetryCount()
		{
			return retryCount;
		}

		internal void SetRetryCount(int value)
		{
			retryCount = value;
		}

		internal double GetRatio()
		{
			return ratio;
		}

		internal void SetRatio(double value)
		{
			ratio = value;
		}

		internal bool IsConfigured()
		{
			return configured;
		}

		internal void SetConfigured(bool value)
		{
			configured = value;
		}

		internal static double GetTotalAmount()
		{
			return totalAmount;
		}

		internal static void SetTotalAmount(double value)
		{
			totalAmount = value;
		}

		/// <summary>
		/// Example: with ratio 1.5 and total 4.0, Accumulate(0.5) leaves ratio 2.0 and total 4.5.
		/// </summary>
		internal void Accumulate(double value)
		{
			UsageTracker.GetInstance().RecordDouble(value);
			SetRatio(GetRatio() + value);
			SetTotalAmount(GetTotalAmount() + value);
		}

		/// <summary>
		/// Clears only this instance's ratio; the shared total keeps what was added to it.
		/// </summary>
		internal virtual void ResetRatio()
		{
			SetRatio(0.0);
		}
	}
}
