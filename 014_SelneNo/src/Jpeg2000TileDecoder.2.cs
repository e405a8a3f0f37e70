#region Used Namespaces
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Jpeg2000;
#endregion

#region Jpeg2000TileDecoder

/// <summary>
/// Encapsulation of calculation of tile component coefficients.
/// This is a vital part of the decoder.
/// </summary>
internal sealed partial class Jpeg2000TileDecoder : StateHolder2, System.IDisposable
{
	#region Member variables

	/// <summary>
	/// Left coordinate of the tile.
	/// </summary>
	private uint tileX0;

	/// <summary>
	/// Top coordinate of the tile.
	/// </summary>
	private uint tileY0;

	/// <summary>
	/// Right coordinate of the tile.
	/// </summary>
	private uint tileX1;

	/// <summary>
	/// Bottom coordinate of the tile.
	/// </summary>
	private uint tileY1;

	/// <summary>
	/// Number of components.
	/// </summary>
	private uint componentCount;

	/// <summary>
	/// Codestream holding the decoded tile.
	/// </summary>
	private Codestream codestream;

	/// <summary>
	/// Image information.
	/// </summary>
	private ImageInfo colorSpace;

	/// <summary>
	/// Tile components with their quantization parameters.
	/// </summary>
	private Jpeg2000Tile components;

	/// <summary>
	/// Coding style of the tile.
	/// </summary>
	private Jpeg2000EncoderState codingStyle;

	/// <summary>
	/// Tile index.
	/// </summary>
	private uint tileIndex;

	#endregion Member variables

	#region Constructor

    /// <summary>
    /// Fields are set later through Initialize and the setters.
    /// </summary>
    public Jpeg2000TileDecoder()
    {
    }

	#endregion Constructor

	#region Properties

	/// <summary>
	/// Get the left coordinate of the tile.
	/// </summary>
	public uint GetTileX0()
	{
		return this.tileX0;
	}

	/// <summary>
	/// Set the left coordinate of the tile.
	/// </summary>
	public void SetTileX0(uint value)
	{
		this.tileX0 = value;
	}

	/// <summary>
	/// Get the top coordinate of the tile.
	/// </summary>
	public uint GetTileY0()
	{
		return this.tileY0;
	}

	/// <summary>
	/// Set the top coordinate of the tile.
	/// </summary>
	public void SetTileY0(uint value)
	{
		this.tileY0 = value;
	}

	/// <summary>
	/// Get the right coordinate of the tile.
	/// </summary>
	public uint GetTileX1()
	{
		return this.tileX1;
	}

	/// <summary>
	/// Set the right coordinate of the tile.
	/// </summary>
	public void SetTileX1(uint value)
	{
		this.tileX1 = value;
	}

	/// <summary>
	/// Get the bottom coordinate of the tile.
	/// </summary>
	public uint GetTileY1()
	{
		return this.tileY1;
	}

	/// <summary>
	/// Set the bottom coordinate of the tile.
	/// </summary>
	public void SetTileY1(uint value)
	{
		this.tileY1 = value;
	}

	/// <summary>
	/// Get the number of components.
	/// </summary>
	public uint GetComponentCount()
	{
		return this.componentCount;
	}

	/// <summary>
	/// Set the number of components.
	/// </summary>
	public void SetComponentCount(uint value)
	{
		this.componentCount = value;
	}

	/// <summary>
	/// Get the codestream.
	/// </summary>
	public Codestream GetCodestream()
	{
		return this.codestream;
	}

	/// <summary>
	/// Set the codestream.
	/// </summary>
	public void SetCodestream(Codestream value)
	{
		this.codestream = value;
	}

	/// <summary>
	/// Get the tile components.
	/// </summary>
	public Jpeg2000Tile GetComponents()
	{
		return this.components;
	}

	/// <summary>
	/// Set the tile components.
	/// </summary>
	public void SetComponents(Jpeg2000Tile value)
	{
		this.components = value;
	}

	/// <summary>
	/// Get the image information.
	/// </summary>
	public ImageInfo GetColorSpace()
	{
		return this.colorSpace;
	}

	/// <summary>
	/// Set the image information.
	/// </summary>
	public void SetColorSpace(ImageInfo value)
	{
		this.colorSpace = value;
	}

	/// <summary>
	/// Return the coding style of the tile.
	/// </summary>
	public Jpeg2000EncoderState GetCodingStyle()
	{
		return this.codingStyle;
	}

	/// <summary>
	/// Set the coding style of the tile.
	/// </summary>
	public void SetCodingStyle(Jpeg2000EncoderState value)
	{
		this.codingStyle = value;
	}

	/// <summary>
	/// Return the tile index.
	/// </summary>
	public uint GetTileIndex()
	{
		return this.tileIndex;
	}

	/// <summary>
	/// Set the tile index.
	/// </summary>
	public void SetTileIndex(uint value)
	{
		this.tileIndex = value;
	}

	#endregion Properties

	#region Methods

	/// <summary>
	/// Write the tile component coefficients.
	/// </summary>
	/// <param name="imgBuff">Buffer to write.</param>        
	/// <param name="currentImage">Image.</param>
	/// <param name="tileBuf">Memory tracker.</param>
	/// <returns>True if written successfully.</returns>
	public Boolean WriteComponents(ref byte[] imgBuff, Jpeg2000Tile currentImage, MemoryTracker tileBuf)
	{
		// Walks each component in turn; writeBuffer carries the write position across components.
		var x = 0;

		// take the tile components with quantization parameters
		var quantizeStepsImage = this.components;
		// obtain component matrices of the current tile
		var tileComponents = this.codestream.bvqd()[0].GetLayers();

		// obtain quantization parameters of all components
		var quantizeStepsTile = quantizeStepsImage.GetComponents();
		// The per-component parameters come from currentImage, while the tile-level ones come from
		// components.
		var quantizeSteps = currentImage.GetComponents();

		// move the destination buffer to the local variable
		var buffer = imgBuff;

		// pointer to write the target buffer
		var writeBuffer = 0;

		// Write all components to the buffer
		for (x = 0; x < quantizeStepsImage.GetComponentCount(); x++)
		{
			// Stops at the first component that fails, leaving earlier components already written.
			if (!this.WriteComponent(quantizeSteps, x, quantizeStepsTile, tileComponents, buffer, ref writeBuffer, tileBuf))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Write the samples of all tile components to a buffer.
	/// </summary>
	/// <param name="imgBuf">Buffer to write.</param>
	/// <param name="offset">Size available in the buffer.</param>                
	/// <returns>True if written successfully.</returns>
	public Boolean WriteSamples(byte[] imgBuf, uint offset)
	{
        // The required size is checked first, so a short buffer returns false before anything is
        // written.
        var dataLength = this.GetDataLength();

        if (dataLength > offset)
		{
            return false;
		}

		int t, k, i, index;
		byte[] buffer;
		int countBackT, offsetT, offsetBackT;
		uint incre;
		FrameInfo4 rs;
		int stepSize;
		IList<int> arr;
		IList<float> farr;

		// go through the components of this tile
		var tileComponents = this.codestream.bvqd()[0].GetLayers();

		var precincts = this.components.GetComponents();

		var pos = 0;
		for (t = 0; t < this.components.GetComponentCount(); t++)
		{
			// Calculate the amount of bytes per sample.
			incre = precincts[t].GetCell7() >> 3;
			// Bits per sample are rounded up to whole bytes: 12 bits gives 1 plus a remainder, so
			// 2 bytes.
			var remainder = precincts[t].GetCell7() & 7;
			// Uses the resolution level picked by GetCell10, whereas GetDataLength sizes the
			// buffer from the last level (bfks() - 1).
			rs = tileComponents[t].GetItems()[(int)precincts[t].GetCell10()];

			offsetT = rs.GetTop() - rs.GetLeft();   // samples per line
			countBackT = rs.GetBottom() - rs.GetRight(); // number of lines
			// The component row stride minus the written width is skipped after each line, so only
			// the resolution area is copied.
			offsetBackT = (tileComponents[t].bfkl() - tileComponents[t].bfkh()) - offsetT;

			if (remainder > 0)
			{
				incre++;
			}

            // Three-byte samples are widened to four to match GetDataLength.
            if (incre == 3)
			{
				incre = 4;
            }

            buffer = imgBuf;

			// Shift 1 marks integer data; any other value reads float data.
			if (this.codingStyle.GetTiles()[t].GetShift() == 1)
			{
				// integer component
				arr = tileComponents[t].bfkw();
				index = 0;
				switch (incre)
				{
					case 1:
						for (k = 0; k < countBackT; k++)
						{
							for (i = 0; i < offsetT; i++)
							{
								// Only the low byte is kept; samples are expected to be already
								// clamped to range by ApplyDcShift.
								buffer[pos++] = (byte)arr[index++];
							}

							index += offsetBackT;
						}
						break;
					case 2:
						for (k = 0; k < countBackT; k++)
						{
							for (i = 0; i < offsetT; i++)
							{
								short shortValue = (short)arr[index++];
								// Samples are written little-endian, low byte first.
								buffer[pos] = (byte)shortValue;
								buffer[pos + 1] = (byte)(shortValue >> 8);
								pos += 2;
							}
							index += offsetBackT;
						}
						break;
					case 4:
						for (k = 0; k < countBackT; k++)
						{
							for (i = 0; i < offsetT; i++)
							{
								stepSize = arr[index++];
								buffer[pos] = (byte)stepSize;
								buffer[pos + 1] = (byte)(stepSize >> 8);
								buffer[pos + 2] = (byte)(stepSize >> 16);
								buffer[pos + 3] = (byte)(stepSize >> 24);
								pos += 4;
							}
							index += offsetBackT;
						}
						break;
				}
			}
			else
			{
				// floating point component
				farr = tileComponents[t].bfky();
				index = 0;
				switch (incre)
				{
					case 1:
						for (k = 0; k < countBackT; k++)
						{
							for (i = 0; i < offsetT; i++)
							{
								buffer[pos++] = (byte)farr[index++];
							}

                            index += offsetBackT;
						}
						break;
					case 2:
						for (k = 0; k < countBackT; k++)
						{
							for (i = 0; i < offsetT; i++)
							{								
								short shortValue = (short)farr[index++];
								buffer[pos] = (byte)shortValue;
								buffer[pos + 1] = (byte)(shortValue >> 8);
								pos += 2;
							}

                            index += offsetBackT;
						}
						break;
					case 4:
						for (k = 0; k < countBackT; k++)
						{
							for (i = 0; i < offsetT; i++)
							{								
								// Float samples are truncated toward zero here; the rounding
								// happens earlier in ApplyDcShift.
								stepSize = (int)farr[index++];
								buffer[pos] = (byte)stepSize;
								buffer[pos + 1] = (byte)(stepSize >> 8);
								buffer[pos + 2] = (byte)(stepSize >> 16);
								buffer[pos + 3] = (byte)(stepSize >> 24);
								pos += 4;
							}

                            index += offsetBackT;
						}
						break;
				}
			}
		}

		return true;
	}

    /// <summary>
	/// Frees all allocated memory.
	/// </summary>
	public void Dispose()
	{
		// Disposes only as many components as the tile parameters report.
		var comp = this.codestream.bvqd()[0].GetLayers();

		for (int compno = 0; compno < this.components.GetComponentCount(); compno++)
		{
			comp[compno].Dispose();
		}
	}

	/// <summary>
	/// Applies the DC level shift and clamps the samples to their range.
	/// </summary>
	/// <returns>True if success</returns>
	public Boolean ApplyDcShift()
	{
		uint i, j, k, column;
		int index;

		// take the current tile.
		ImageHeader3 imageCurrentTile = this.codestream.bvqd()[0];

		// take the components of the current tile
		DchItemCollection[] imageComp = imageCurrentTile.GetLayers();

		// take the transformation types
		var coderTransform = this.codingStyle.GetTiles();

		// take the quantization parameters of the current tile
		ChannelMask[] stepTile = this.components.GetComponents();

		for (i = 0; i < imageCurrentTile.GetFlags(); ++i)
		{
			// take the area of the current component
			var tileCompRectArea = imageComp[i].GetItems()[(int)stepTile[i].GetCell10()];

			// The area width is Top - Left and the height Bottom - Right, as this type names its
			// fields.
			var x0 = (uint)(tileCompRectArea.GetTop() - tileCompRectArea.GetLeft());
			var y0 = (uint)(tileCompRectArea.GetBottom() - tileCompRectArea.GetRight());

			// lineOffset = the amount by which each succeeding line in the source data buffer is
			// offset from the preceding line
			var lineOffset = (uint)(imageComp[i].bfkl() - imageComp[i].bfkh()) - x0;

            // Rejects a line layout that cannot fit in the component storage; bfkp() * 4 appears
            // to be treated as the number of available samples.
            if (y0 != 0 && x0 + lineOffset > imageComp[i].bfkp() * 4u / y0)
            {
                throw new Jpeg2000CustomException(StringTable.GetString(1522705740));
            }

            // Signed samples of p bits range from -2^(p-1) to 2^(p-1)-1, so 8 bits gives -128 to
            // 127; unsigned gives 0 to 2^p-1, so 0 to 255.
            int boundMin, boundMax;

            // signed samples
            if (stepTile[i].GetCell9() > 0)
			{
				// then we calculate the lower and upper bounds
				boundMin = - (1 << ((int)stepTile[i].GetCell7() - 1));
				boundMax = (1 << (int)stepTile[i].GetCell7() - 1) - 1;
			}
			else
			{
				boundMin = 0;
				boundMax = (1 << (int)stepTile[i].GetCell7()) - 1;
			}

			if (coderTransform[i].GetShift() == 1)
			{
				// A plain int array is read directly; any other IList goes through the slower
				// interface path.
				if (imageComp[i].bfkw() is int[])
				{
					k = 0;
					var cmpData = (int[])imageComp[i].bfkw();
					var length = cmpData.Length;
                    for (j = 0; j < y0; j++)
					{
						for (column = 0; column < x0; column++)
						{
							// Positions past the stored data are skipped instead of throwing.
							if (k < length)
							{
								// add the shift and constrain it with the lower and upper bounds
								cmpData[k] = MathUtils2.Clamp(cmpData[k] + (int)coderTransform[i].GetState(), boundMin, boundMax);
							}

							k++;
						}

						// skip to the next line
						k += lineOffset;
					}
				}
				else
				{
					index = 0;
					IList<int> cmpData = imageComp[i].bfkw();
					var length = cmpData.Count;
                    for (j = 0; j < y0; j++)
					{
						for (column = 0; column < x0; column++)
						{
							if (index < length)
							{
								// add the shift and constrain it with the lower and upper bounds
								cmpData[index] = MathUtils2.Clamp(cmpData[index] + (int)coderTransform[i].GetState(), boundMin, boundMax);
							}

							index++;
						}

						// skip to the next line
						index += (int)lineOffset;
					}
				}
			}

			 // the float type of data
			else if (imageComp[i].bfky() is float[])
			{
				k = 0;
				float value;
                var cmpData = (float[])imageComp[i].bfky();
                var length = cmpData.Length;
				for (j = 0; j < y0; j++)
				{
					for (column = 0; column < x0; column++)
					{
						if (k < length)
						{
							value = cmpData[k];
							// Rounds half away from zero before shifting: 2.5 becomes 3 and -2.5
							// becomes -3.
							cmpData[k] = MathUtils2.Clamp(((int)(value > 0f ? value + 0.5f : value - 0.5f)) + (int)coderTransform[i].GetState(), boundMin, boundMax);
						}

						k++;
					}

					// skip to the next line
					k += lineOffset;
				}
			}
			else
			{
				index = 0;
				float value;
                var cmpData = imageComp[i].bfky();
                var length = cmpData.Count;
				for (j = 0; j < y0; j++)
				{
					for (column = 0; column < x0; column++)
					{
						if (index < length)
						{
							value = cmpData[index];
							cmpData[index] = MathUtils2.Clamp(((int)(value > 0f ? value + 0.5f : value - 0.5f)) + (int)coderTransform[i].GetState(), boundMin, boundMax);
						}

						index++;
					}

					index += (int)lineOffset;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Inverse multiple component transformation.
	/// </summary>
	/// <returns>True if ok.</returns>
	public Boolean InverseTransform()
	{
		var  currentCodeTile = this.codestream.bvqd()[0];
		var components = currentCodeTile.GetLayers();
		var coderCurrentTile = this.codingStyle;
		// A layer count of zero means no multi-component transform was signalled.
		if (coderCurrentTile.GetLayerCount() == 0)
		{
			// conversion is not necessary
			return true;
		}
		var c0 = 0;
		// size is taken from component 0; the other two must hold at least that many coefficients.
		var size = (uint)((components[c0].bfkl() - components[c0].bfkh())
			* (components[c0].bfkn() - components[c0].bfkj()));

		// Colour transforms need at least three components, so fewer returns false.
		if (currentCodeTile.GetFlags() < 3 || !(
			(((currentCodeTile.GetLayers()[0].bfkl() - currentCodeTile.GetLayers()[0].bfkh()) * (currentCodeTile.GetLayers()[0].bfkn() - currentCodeTile.GetLayers()[0].bfkj())) >= (int)size)
			&& (((currentCodeTile.GetLayers()[1].bfkl() - currentCodeTile.GetLayers()[1].bfkh()) * (currentCodeTile.GetLayers()[1].bfkn() - currentCodeTile.GetLayers()[1].bfkj())) >= (int)size)
			&& (((currentCodeTile.GetLayers()[2].bfkl() - currentCodeTile.GetLayers()[2].bfkh()) * (currentCodeTile.GetLayers()[2].bfkn() - currentCodeTile.GetLayers()[2].bfkj())) >= (int)size)))
		{
			return false;
		}

		switch (coderCurrentTile.GetLayerCount())
		{
			// Layer count 2 selects a custom transform; with no scales nothing is applied and the
			// result is success.
			case 2:
				if (coderCurrentTile.GetScales() == null)
				{
					return true;
				}

				if (!this.ApplyCustomTransform(coderCurrentTile.GetScales(), size, components, currentCodeTile.GetFlags(), this.GetComponents().GetComponents()[0].GetCell9()))
				{
					return false;
				}
				break;
			default:
				// Component 0 decides between the reversible and irreversible transform for all
				// three.
				if (coderCurrentTile.GetTiles()[0].GetShift() == 1)
				{
					this.InverseReversibleColorTransform(components, size);
				}
				else
				{
					this.InverseIrreversibleColorTransform(components, size);
				}
				break;
		}
		return true;
	}

	/// <summary>
	/// Apply the inverse wavelet transform to every component.
	/// </summary>
	/// <returns><code>True</code> in case of success.</returns>
	public Boolean DecodeComponents()
	{
		// Each component uses its own wavelet type; GetCell10() + 1 levels are passed to the
		// inverse transform.
		uint compno;

		// take the current tile.
		ImageHeader3 imageCurrentTile = this.codestream.bvqd()[0];

		// take the components of the current tile
		DchItemCollection[] tileComponents = imageCurrentTile.GetLayers();

		// take the transformation types
		CodecState2[] wavletType = this.codingStyle.GetTiles();

		// take the quantization parameters of the current tile
		ChannelMask[] quantizeSteps = this.components.GetComponents();

		// go through all components of the current tile
		for (compno = 0; compno < imageCurrentTile.GetFlags(); compno++)
		{
			// determine the reversible transformation of the data
			if (wavletType[compno].GetShift() == 1)
			{
				// take the components of the current tile
				var tileComponent = tileComponents[(int)compno];

				// perform the reverse component transformation
				if (!this.InverseReversibleWavelet(tileComponent, quantizeSteps[(int)compno].GetCell10() + 1))
				{
					return false;
				}
			}
			else
			{
				// take the components of the current tile
				var tileComponent = tileComponents[(int)compno];

				// perform the reverse component transformation
				if (!this.InverseIrreversibleWavelet(tileComponent, quantizeSteps[(int)compno].GetCell10() + 1))
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Initiate this tile decoding process.
	/// </summary>
	/// <param name="cp">Tile components.</param>
	/// <param name="quantization">Image information.</param>
	public Boolean Initialize(Jpeg2000Tile cp, ImageInfo quantization)
	{
		// save the parameters
		colorSpace = quantization;
		components = cp;

		// A fresh codestream holding one tile; its component slots are allocated but left null.
		codestream = new Codestream();

		// create an image. One tile
		codestream.bvqe(new ImageHeader3[1]);
		codestream.bvqd()[0] = new ImageHeader3();

		// prepare the component buffers
		uint nrMarkers = cp.GetComponentCount();
		codestream.bvqd()[0].SetLayers(new DchItemCollection[nrMarkers]);
		// The flags hold the component count, which later loops use as their bound.
		codestream.bvqd()[0].SetFlags(cp.GetComponentCount());

		// we return the success
		return true;
	}

	/// <summary>
	/// Reads samples from a byte buffer into an integer array.
	/// </summary>
	/// <param name="type">Bytes per sample.</param>
	/// <param name="steps">Quantization parameters.</param>
	/// <param name="numResolution">Index of the component parameters.</param>
	/// <param name="height">Number of lines.</param>
	/// <param name="width">Number of samples per line.</param>
	/// <param name="data">Source buffer.</param>        
	/// <param name="offset">Offset in the data buffer</param>
	/// <param name="container">Target array.</param>
	/// <param name="containerXIndex">Index in the target array to write to.</param>
	/// <param name="containerXOffset">Offset added to the target index after each line.</param>
	/// <param name="fix">Offset added to the source after each line.</param>
	/// <param name="fiy">Offset added to the source at the end.</param>
	/// <returns>The new offset in the data buffer.</returns>
	private static int CopyToArray(uint type, ChannelMask[] steps, int numResolution, uint height, uint width, byte[] data,
		int offset, int[] container, int containerXIndex, int containerXOffset, int fix, int fiy)
	{
		int i, j;
		switch (type)
		{
			// 1 byte per sample
			case 1:
				// A positive GetCell9 marks signed samples, so bytes are sign-extended: 0xFF reads
				// as -1.
				if (steps[numResolution].GetCell9() > 0)
				{
					for (i = 0; i < height; ++i)
					{
						for (j = 0; j < width; ++j)
						{
							sbyte value = (sbyte)data[offset++];
							container[containerXIndex++] = (int)value;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}
				else
				{
					for (i = 0; i < height; ++i)
					{
						for (j = 0; j < width; ++j)
						{								
							byte value = data[offset++];
							container[containerXIndex++] = (int)value;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}

				// fiy is added once after all lines, past any trailing padding.
				offset += fiy;
				break;

			// 2 bytes per sample.
			case 2:
				if (steps[numResolution].GetCell9() > 0)
				{
					for (i = 0; i < height; ++i)
					{
						for (j = 0; j < width; ++j)
						{
							// Two bytes are read little-endian; the short cast sign-extends, so
							// 0xFFFF becomes -1.
							container[containerXIndex++] = (short)(data[offset + 1] << 8 | data[offset]);
							offset += 2;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}
				else
				{
					for (i = 0; i < height; ++i)
					{
						for (j = 0; j < width; ++j)
						{
							// The mask keeps the unsigned value, so 0xFFFF stays 65535.
							container[containerXIndex++] = ((data[offset + 1] << 8) | (data[offset])) & 0xffff;
							offset += 2;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}

				offset += fiy;
				break;

			// 4 bytes per sample
			case 4:
				for (i = 0; i < height; ++i)
				{  
					for (j = 0; j < width; ++j)
					{
						// Four-byte samples ignore the signed flag; the int result is already
						// two's complement.
						container[containerXIndex++] = data[offset + 3] << 24 | data[offset + 2] << 16 | data[offset + 1] << 8 | data[offset];
						offset += 4;
					}

					containerXIndex += containerXOffset;
					offset += fix;
				}

				offset += fiy;
				break;

		}

		return offset;
	}

	/// <summary>
	/// Reads samples from a byte buffer into an integer list.
	/// </summary>
	/// <param name="type">Bytes per sample.</param>
    /// <param name="steps">Quantization parameters.</param>
    /// <param name="numResolution">Index of the component parameters.</param>
    /// <param name="height">Number of lines.</param>
    /// <param name="width">Number of samples per line.</param>
    /// <param name="data">Source buffer.</param>
    /// <param name="offset">Offset in the data buffer.</param>
    /// <param name="container">Target list.</param>
    /// <param name="containerXIndex">Index in the target list to write to.</param>
    /// <param name="containerXOffset">Offset added to the target index after each line.</param>
    /// <param name="fix">Offset added to the source after each line.</param>
	/// <param name="fiy">Offset added to the source at the end.</param>
	/// <returns>The new offset in the data buffer.</returns>
	private static int CopyToList(uint type, ChannelMask[] steps, int numResolution, uint height, uint width, byte[] data, int offset,
		IList<int> container, int containerXIndex, int containerXOffset, int fix, int fiy)
	{
		int l_height_incr, m; 
		switch (type)
		{
			// 1 byte per sample
			case 1:
				if (steps[numResolution].GetCell9() > 0)
				{
					for (l_height_incr = 0; l_height_incr < height; ++l_height_incr)
					{
						for (m = 0; m < width; ++m)
						{
							sbyte value = (sbyte)data[offset++];
							container[containerXIndex++] = value;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}
				else
				{
					for (l_height_incr = 0; l_height_incr < height; ++l_height_incr)
					{
						for (m = 0; m < width; ++m)
						{
							byte value = data[offset++];
                            container[containerXIndex++] = value;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}

				offset += fiy;
				break;

			case 2:
				if (steps[numResolution].GetCell9() > 0)
				{
					for (l_height_incr = 0; l_height_incr < height; ++l_height_incr)
					{
						for (m = 0; m < width; ++m)
						{
							short value = (short)(data[offset + 1] << 8 | data[offset]);
							container[containerXIndex++] = value;
							offset += 2;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}
				else
				{
					for (l_height_incr = 0; l_height_incr < height; ++l_height_incr)
					{
						for (m = 0; m < width; ++m)
						{
							ushort value = (ushort)((data[offset + 1] << 8) | data[offset]);
							container[containerXIndex++] = value;
							offset += 2;
						}

						containerXIndex += containerXOffset;
						offset += fix;
					}
				}

				offset += fiy;
				break;

			case 4:
				for (l_height_incr = 0; l_height_incr < height; ++l_height_incr)
				{      
					for (m = 0; m < width; ++m)
					{
						var value = (int)(data[offset + 3] << 24 | data[offset + 2] << 16 | data[offset + 1] << 8 | data[offset]);
						container[containerXIndex++] = value;
						offset += 4;
					}

					containerXIndex += containerXOffset;
					offset += fix;
				}

				offset += fiy; 
				break;
		}

		return offset;
	}

	/// <summary>
	/// Return the length of the output data buffer,
	/// calculated over all tile components.
	/// </summary>
	private uint GetDataLength()
	{
		// take the components of the current tile
		DchItemCollection[] tileComponent = this.codestream.bvqd()[0].GetLayers();

		// take the quantization parameters
		ChannelMask[] quantizeSteps = this.components.GetComponents();

		uint nrElems;
		uint result = 0;
		var numcomps = this.components.GetComponentCount();
		FrameInfo4 qReso;

		for (var compno = 0; compno < numcomps; compno++)
		{
			// count the number of bytes per sample
			nrElems = quantizeSteps[compno].GetCell7() >> 3;
			if ((quantizeSteps[compno].GetCell7() & 7) > 0)
			{
				nrElems++;
			}

			// three bytes per sample are stored as four
			if (nrElems == 3)
			{
				nrElems = 4;
			}

			// Sized from the last resolution level, bfks() - 1.
			qReso = tileComponent[compno].GetItems()[tileComponent[compno].bfks() - 1];

			result += nrElems * (uint)((qReso.GetTop() - qReso.GetLeft()) * (qReso.GetBottom() - qReso.GetRight()));
		}

		return result; 
	}

    /// <summary>
	/// Inverse reversible color transform. 
	/// </summary>
	/// <param name="imageComps">Components of the tile.</param>
	/// <param name="size">Number of coefficients in each component.</param>
	private void InverseReversibleColorTransform(DchItemCollection[] imageComps, uint size)
	{
		int i, destinationC0, destinationC1, destinationC2;
        int i0;
        int i1;
        int i2;
        int i3; 
		IList<int> destinationComp0 = imageComps[0].bfkw();
		IList<int> destinationComp1 = imageComps[1].bfkw();
		IList<int> destinationComp2 = imageComps[2].bfkw();
		var length0 = destinationComp0.Count;
		var length1 = destinationComp1.Count;
		var length2 = destinationComp2.Count;
        int l_i0;
		int[] src0, src1, src2, dst0, dst1, dst2;
		// When all three lists are backed by arrays, the array copies are used directly; otherwise
		// the IList path does the same work.
		if (ArrayCopier.ynh(destinationComp0, out src0)
			&& ArrayCopier.ynh(destinationComp1, out src1)
			&& ArrayCopier.ynh(destinationComp2, out src2))
		{
			dst0 = src0;
			dst1 = src1;
			dst2 = src2;
			for (i = 0; i < size; ++i)
			{
				// Indices beyond any component's length are skipped, so a short component does not
				// throw.
				if ((i < length0) && (i < length1) && (i < length2))
				{
					l_i0 = dst0[i];
					i1 = dst1[i];
					i2 = dst2[i];
					// Inverse reversible transform: G = Y - floor((U + V) / 4), R = V + G, B = U +
					// G. With Y=100, U=8, V=4, G=97, R=101 and B=105.
					i0 = l_i0 - ((i1 + i2) >> 2);
					destinationC0 = i2 + i0;
					destinationC1 = i0;
					destinationC2 = i1 + i0;
					dst0[i] = destinationC0;
					dst1[i] = destinationC1;
					dst2[i] = destinationC2;
				}
			}
		}
		else
		{
			int offset;
			for (offset = 0; offset < size; ++offset)
			{
				if ((offset < length0) && (offset < length1) && (offset < length2))
				{
					i0 = destinationComp0[offset];
					i1 = destinationComp1[offset];
					i2 = destinationComp2[offset];
					i3 = i0 - ((i1 + i2) >> 2);
					destinationC0 = i2 + i3;
					destinationC1 = i3;
					destinationC2 = i1 + i3;
					destinationComp0[offset] = destinationC0;
					destinationComp1[offset] = destinationC1;
					destinationComp2[offset] = destinationC2;
				}
			}
		}
	}

	/// <summary>
	/// Inverse irreversible color transform.
	/// </summary>
	/// <param name="imageComps">Components of the tile.</param>
	/// <param name="exSize">Number of coefficients in each component.</param>
	private void InverseIrreversibleColorTransform(DchItemCollection[] imageComps, uint exSize)
	{
		int i;
		float p0, p1, p2;
		float c0, c1, c2;
		IList<float> destinationComp0 = imageComps[0].bfky();
		IList<float> destinationComp1 = imageComps[1].bfky();
		IList<float> destinationComp2 = imageComps[2].bfky();
		var length0 = destinationComp0.Count;
		var length1 = destinationComp1.Count;
		var length2 = destinationComp2.Count;
		float[] src0, src1, src2, dst0, dst1, dst2;

		if (ArrayCopier.yni(destinationComp0, out src0)
			&& ArrayCopier.yni(destinationComp1, out src1)
			&& ArrayCopier.yni(destinationComp2, out src2))
		{
			dst0 = src0;
			dst1 = src1;
			dst2 = src2;
			for (i = 0; i < exSize; ++i)
			{
				if ((i < length0) && (i < length1) && (i < length2))
				{
					p0 = dst0[i];
					p1 = dst1[i];
					p2 = dst2[i];
					// Inverse irreversible YCbCr: R = Y + 1.402 Cr, G = Y - 0.34413 Cb - 0.71414
					// Cr, B = Y + 1.772 Cb.
					c0 = p0 + p2 * 1.402f;
					c1 = p0 - p1 * 0.34413f - p2 * 0.71414f;
					c2 = p0 + p1 * 1.772f;
					dst0[i] = c0;
					dst1[i] = c1;
					dst2[i] = c2;
				}
			}
		}
		else
		{
			for (i = 0; i < exSize; ++i)
			{
				if ((i < length0) && (i < length1) && (i < length2))
				{
					p0 = destinationComp0[i];
					p1 = destinationComp1[i];
					p2 = destinationComp2[i];
					c0 = p0 + p2 * 1.402f;
					c1 = p0 - p1 * 0.34413f - p2 * 0.71414f;
					c2 = p0 + p1 * 1.772f;
					destinationComp0[i] = c0;
					destinationComp1[i] = c1;
					destinationComp2[i] = c2;
				}
			}
		}
	}
	#endregion Methods

	/// <summary>
	/// A subband of a tile component.
	/// </summary>
    internal sealed class Subband
	{
		/// <summary>
		/// Coefficients of the subband.
		/// </summary>
		private float[][] coefficients;

		/// <summary>
		/// Resolution level.
		/// </summary>
		private int level;

		/// <summary>
		/// Band number.
		/// </summary>
		private int band;

		/// <summary>
		/// Precision.
		/// </summary>
		private int precision;

        public Subband()
        {
        }

		/// <summary>
		/// Return the resolution level.
		/// </summary>
		public int GetLevel()
		{
			return this.level;
		}

		/// <summary>
		/// Set the resolution level.
		/// </summary>
		public void SetLevel(int value)
		{
			this.level = value;
		}

		/// <summary>
		/// Return the band number.
		/// </summary>
		public int GetBand()
		{
			return this.band;
		}

		/// <summary>
		/// Set the band number.
		/// </summary>
		public void SetBand(int value)
		{
			this.band = value;
		}

		/// <summary>
		/// Return the precision.
		/// </summary>
		public int GetPrecision()
		{
			return this.precision;
		}

		/// <summary>
		/// Set the precision.
		/// </summary>
		public void SetPrecision(int value)
		{
			this.precision = value;
		}

		/// <summary>
		/// Return the coefficients.
		/// </summary>
		public float[][] GetCoefficients()
		{
			return this.coefficients;
		}

		/// <summary>
		/// Set the coefficients.
		/// </summary>
		public void SetCoefficients(float[][] value)
		{
			this.coefficients = value;
		}
	}

	/// <summary>
	/// A code block of a tile component.
	/// </summary>
    internal sealed class CodeBlock
	{
		/// <summary>
		/// Offset of the data.
		/// </summary>
		private int offset;

		/// <summary>
		/// Length of the data.
		/// </summary>
		private uint length;

		/// <summary>
		/// Number of coding passes.
		/// </summary>
		private int passCount;

		/// <summary>
		/// Data of the code block.
		/// </summary>
		private int[] data;

        public CodeBlock()
        {
        }

		/// <summary>
		/// Return the data.
		/// </summary>
		public int[] GetData()
		{
			return this.data;
		}

		/// <summary>
		/// Set the data.
		/// </summary>
		public void SetData(int[] value)
		{
			this.data = value;
		}

		/// <summary>
		/// Return the offset.
		/// </summary>
		public int GetOffset()
		{
			return this.offset;
		}

		/// <summary>
		/// Set the offset.
		/// </summary>
		public void SetOffset(int value)
		{
			this.offset = value;
		}

		/// <summary>
		/// Return the length.
		/// </summary>
		public uint GetLength()
		{
			return this.length;
		}

		/// <summary>
		/// Set the length.
		/// </summary>
		public void SetLength(uint value)
		{
			this.length = value;
		}

		/// <summary>
		/// Return the number of coding passes.
		/// </summary>
		public int GetPassCount()
		{
			return this.passCount;
		}

		/// <summary>
		/// Set the number of coding passes.
		/// </summary>
		public void SetPassCount(int value)
		{
			this.passCount = value;
		}
	}
}

#endregion
