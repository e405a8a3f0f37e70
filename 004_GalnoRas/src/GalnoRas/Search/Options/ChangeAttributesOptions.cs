using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Options for changing document attributes.
	/// </summary>
	[ComVisible(false)]
	public class ChangeAttributesOptions
	{
		bool isAsync;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeAttributesOptions"/> class.
		/// </summary>
		public ChangeAttributesOptions()
		{
			IsAsync = false;
		}

		/// <summary>
		/// Reads exactly one bool, matching what WriteSettings writes; both must change together if
		/// the format grows.
		/// </summary>
		internal ChangeAttributesOptions(Stream stream)
		{
			IsAsync = BinarySerializer.ReadBool(stream);
		}

		/// <summary>
		/// Gets or sets whether delay index changes is possible.
		/// </summary>
		/// <value>
		/// False by default.
		/// Value must be True for async document attribute changing.
		/// </value>
		public bool IsAsync
		{
			get { return isAsync; }
			set { isAsync = value; }
		}

		/// <summary>
		/// The serialized form is just the IsAsync flag.
		/// </summary>
		internal void WriteSettings(Stream stream)
		{
			BinarySerializer.Write(IsAsync, stream);
		}
	}
}
