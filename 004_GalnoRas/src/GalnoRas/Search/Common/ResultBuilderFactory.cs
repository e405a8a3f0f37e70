using System.Runtime.InteropServices;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
	/// <summary>The base class for all output adapter classes.</summary>
	[ComVisible(false)]
	public abstract class ResultBuilderFactory
	{
		/// <summary>Gets the output format.</summary>
		public OutputFormat OutputFormat { get; private set; }

		/// <summary>
		/// ReadBytes and WriteBytes give subclasses a whole-content round trip of their output.
		/// </summary>
		internal abstract byte[] ReadBytes();

		internal abstract void WriteBytes(byte[] bytes);

		internal abstract IOutputSession CreateResultBuilder(TextOptions textOptions);

		/// <summary>Initializes a new instance of the <see cref="ResultBuilderFactory"/> class.</summary>
		/// <param name="outputFormat">The output format.</param>
		protected ResultBuilderFactory(OutputFormat outputFormat)
		{
			// The format is fixed at construction. Subclasses pass it on when they build result
			// writers.
			this.OutputFormat = outputFormat;
		}
	}
}
