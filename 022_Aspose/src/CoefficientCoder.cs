internal sealed partial class CoefficientCoder : SpectralReaderBase
{
	private readonly PathSource pathSource;
	private double[] coefficients;
	private int[] indices;
	private int position;
	private int count;
	private double[] lowBand;
	private double[] highBand;
	private byte[] outputBuffer;
	private double[] scratch;

	public CoefficientCoder(DataSource dataSource, PathSource pathSource)
	{
		// ComponentCount is zeroed before Initialize runs, so any count Initialize sets is not
		// overwritten afterwards.
		ComponentCount = 0;
		this.pathSource = pathSource;
		this.Initialize(dataSource);
	}
}
