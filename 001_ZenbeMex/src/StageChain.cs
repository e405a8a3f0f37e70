/*
 * Converts one or three image components through an offset-and-clamp step and then a lookup stage.
 * The constructor allocates output buffers for each component and opens a single or
 * multi-component source whose descriptor must fit the component count. It then picks a GammaTable
 * for one component or a MultiStage for three. Process handles integer (kind 3) or float (kind 4)
 * images: for each component it shifts the accumulated samples, adds an offset and clamps them to
 * the component maximum. It then applies the lookup and hands the band's output buffer back as the
 * image payload. Processing and render errors are logged and return null.
 */
using System;
using System.Text;


internal sealed class StageChain : ComponentTransformBase {
	protected internal static readonly string NewLine;
	private static readonly int descriptorCode1;
	private static readonly int descriptorCode2;
	private static readonly int descriptorCode3;
	private static readonly int descriptorCode4;
	internal FieldDescriptorBase primaryHandle;
	internal BinaryRecord source;
	private IntRaster[] intOutputs;
	private FloatBuffer[] floatOutputs;
	private object lookupStage;
	private FieldDescriptorBase descriptor;
	protected internal StageChain(IExtendedCounterSet next, DecodeContext context) : base(next, context) {
		this.InitBuffers();
		this.descriptor = this.CreateDescriptor(context);
		// One component gets a GammaTable built from the first maximum and offset; three
		// components get a MultiStage over all of them.
		if (this.cixv == 1)
		{
			this.lookupStage = new GammaTable(this.descriptor, this.cixq[0], this.cixp[0]);
			return;
		}
		this.lookupStage = new MultiStage(this.descriptor, this.cixq, this.cixp);
	}
	static StageChain() {
		StageChain.NewLine = System.Environment.NewLine;
		StageChain.descriptorCode1 = FieldDescriptorBase.bnre;
		StageChain.descriptorCode2 = FieldDescriptorBase.bnrf;
		StageChain.descriptorCode3 = FieldDescriptorBase.bnrg;
		StageChain.descriptorCode4 = FieldDescriptorBase.bnrh;
	}
	public static IExtendedCounterSet Create(IExtendedCounterSet next, DecodeContext context) {
		return new StageChain(next, context);
	}
	private void InitBuffers() {
		this.intOutputs = new IntRaster[this.cixv];
		this.floatOutputs = new FloatBuffer[this.cixv];
		for (int i = 0; i < this.cixv; i++)
		{
			this.intOutputs[i] = new IntRaster();
			this.floatOutputs[i] = new FloatBuffer();
		}
	}
	/// <summary>
	/// Throws ArgumentException for any count other than 1 or 3, or when the descriptor's avte()
	/// does not fit that count (0 for one, 1 for three).
	/// </summary>
	private FieldDescriptorBase CreateDescriptor(DecodeContext context) {
		switch (this.cixv)
		{
			case 1:
				this.source = SourceFactory3.ezwe(context);
				this.primaryHandle = this.source.GetDescriptor();
				if (this.primaryHandle.avte() != 0)
					throw new System.ArgumentException(StringTable2.Lookup(-2076477041));
				break;
			case 3:
				this.source = MultiSourceFactory.ehtl(context);
				this.primaryHandle = this.source.GetDescriptor();
				if (this.primaryHandle.avte() != 1)
					throw new System.ArgumentException(StringTable2.Lookup(-2076477041));
				break;
			default:
				throw new System.ArgumentException(StringTable2.Lookup(-2076477023) + this.cixv.ToString() + StringTable2.Lookup(-2076476988));
		}
		return primaryHandle;
	}
	public override PixelFormatBase Process(PixelFormatBase image, int band) {
		try
		{
			int kind, shift, offset, maximum, targetIndex, sourceIndex, rowEnd;
			float scaled;

			// Any other component count is logged at level 2 and passed to cixw.Merge instead of
			// being converted.
			if (cixv != 1 && cixv != 3)
			{
				string message = StringTable2.Lookup(-2076476949) + cixv.ToString() + StringTable2.Lookup(-2076491103);
				Logger2.bkad().aogh(2, message);
				return cixw.Merge(image, band);
			}
			kind = image.Kind();
			for (int component = 0; component < cixv; component++)
			{
				shift = cixw.Accumulate(component);
				offset = cixp[component];
				maximum = cixq[component];
				switch (kind)
				{
					case 3:
						ComponentTransformBase.cixz(cixj[component], image);
						ComponentTransformBase.cixz(intOutputs[component], image);
						ComponentTransformBase.cixz(cixh[component], image);
						ComponentTransformBase.cixz(image);
						cixo[component] = (int[])cixj[component].Payload();
						cixh[component] = (IntRaster)cixw.Accumulate(cixh[component], component);
						cixl[component] = cixh[component].GetPixels();
						for (int row = 0; row < image.Dpi; row++)
						{
							// Both buffers address rows as Alignment plus row times Offset and
							// copy Stride samples per row, so source and target padding can
							// differ.
							int rowStart = cixh[component].Alignment + row * cixh[component].Offset;
							rowEnd = rowStart + cixh[component].Stride;
							targetIndex = image.Alignment + row * image.Offset;
							sourceIndex = rowStart;
							while (sourceIndex < rowEnd)
							{
								// Example: 1000 with shift 2, offset 128 and maximum 255 gives 250
								// + 128 = 378, which clamps to 255. The arithmetic shift rounds
								// negatives down, so -5 >> 1 is -3.
								int value = (cixl[component][sourceIndex] >> shift) + offset;
								cixo[component][targetIndex] = ((value < 0) ? 0 : ((value > maximum) ? maximum : value));
								sourceIndex++;
								targetIndex++;
							}
						}
						break;
					case 4:
						ComponentTransformBase.cixz(cixk[component], image);
						ComponentTransformBase.cixz(floatOutputs[component], image);
						ComponentTransformBase.cixz(cixi[component], image);
						ComponentTransformBase.cixz(image);
						cixn[component] = (float[])cixk[component].Payload();
						cixi[component] = (FloatBuffer)cixw.Accumulate(cixi[component], component);
						cixm[component] = cixi[component].epsh();
						for (int row = 0; row < image.Dpi; row++)
						{
							int rowStart = cixi[component].Alignment + row * cixi[component].Offset;
							rowEnd = rowStart + cixi[component].Stride;
							targetIndex = image.Alignment + row * image.Offset;
							sourceIndex = rowStart;
							while (sourceIndex < rowEnd)
							{
								// Float samples are divided by 2^shift, so nothing is rounded: -5
								// with shift 1 gives -2.5 before the offset is added.
								scaled = cixm[component][sourceIndex] / (1 << shift) + offset;
								cixn[component][targetIndex] = ((scaled < 0f) ? 0f : ((scaled > maximum) ? maximum : scaled));
								sourceIndex++;
								targetIndex++;
							}
						}
						break;
					case 0:
					default:
						throw new System.ArgumentException(StringTable2.Lookup(-2076477382));
				}
			}
			// One component applies the table only to the requested band's buffers; three
			// components run the MultiStage over every buffer at once.
			switch (kind)
			{
				case 3:
					if (cixv == 1)
					{
						((GammaTable)lookupStage).ApplyLookup(cixj[band], intOutputs[band]);
					}
					else
					{
						((MultiStage)lookupStage).evkz(cixj, intOutputs);
					}
					image.IsCompressed = cixh[band].IsCompressed;
					image.Kind(intOutputs[band].Payload());
					break;
				case 4:
					if (cixv == 1)
					{
						((GammaTable)lookupStage).ApplyLookup(cixk[band], floatOutputs[band]);
					}
					else
					{
						((MultiStage)lookupStage).evkz(cixk, floatOutputs);
					}
					image.IsCompressed = cixi[band].IsCompressed;
					image.Kind(floatOutputs[band].Payload());
					break;
				case 0:
				default:
					throw new System.ArgumentException(StringTable2.Lookup(-2076490249));
			}
			// The output payload is packed, so the row offset becomes the stride and the alignment
			// is reset to 0.
			image.Alignment = 0;
			image.Offset = image.Stride;
		}
		catch (ProcessingException5 processingException)
		{
			Logger2.bkad().aogh(3, StringTable2.Lookup(-2076477346) + processingException.Message);
			// The error goes to ErrorReporter2 only when the setting looked up through cixt equals
			// a looked-up value; otherwise a second log line is written.
			if (cixt.bsam(StringTable2.Lookup(-2076477315)).Equals(StringTable2.Lookup(-2077014266)))
				ErrorReporter2.edot(processingException);
			else
				Logger2.bkad().aogh(3, StringTable2.Lookup(-2076477335));
			return null;
		}
		catch (RenderException renderException)
		{
			// Render errors follow the same log-or-report path and also return null.
			Logger2.bkad().aogh(3, StringTable2.Lookup(-2076477306) + renderException.Message);
			if (this.cixt.bsam(StringTable2.Lookup(-2076477315)).Equals(StringTable2.Lookup(-2077014266)))
				ErrorReporter2.edot(renderException);
			else
				Logger2.bkad().aogh(3, StringTable2.Lookup(-2076477335));
			return null;
		}
		return image;
	}
	public override PixelFormatBase Apply(PixelFormatBase image, int band) {
		return this.Process(image, band);
	}
	public override string ToString() {
		// Builds a looked-up header, then adds the source and the lookup stage on new lines
		// wrapped by DecodeContext.drff, and closes with ']'.
		StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2076477223));
		StringBuilder details = new StringBuilder();
		if (this.source != null)
		{
			details.Append(StageChain.NewLine).Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), this.source.ToString()));
		}
		if (this.lookupStage != null)
		{
			details.Append(StageChain.NewLine).Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), this.lookupStage.ToString()));
		}
		stringBuilder.Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), details));
		return stringBuilder.Append(']').ToString();
	}
}
