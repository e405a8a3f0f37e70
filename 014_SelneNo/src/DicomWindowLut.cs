/*
 * Maps DICOM pixel data to display values through a window lookup table. ComputeLookupTable takes
 * the window width and centre from the image info, or from the pixel range when those are unset.
 * It then builds a 65536-entry table by passing each stored value from dkzs to dkzt through
 * DicomRescaleMapping, LinearScaleMapper and GrayscalePaletteLookup in that order. Finally it
 * reads the pixels again and replaces each with its table entry, reading signed 16-bit, unsigned
 * 16-bit or single-byte values depending on pixel representation and twoBytesPerPixel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Tiff.Filters;

internal sealed class DicomWindowLut {
	readonly DicomImageInfo info;
	readonly byte[] data;
	/// <summary>
	/// True means each pixel takes two bytes of data; false means one byte per pixel.
	/// </summary>
	readonly bool twoBytesPerPixel;

	public DicomWindowLut(DicomImageInfo info, byte[] data, bool twoBytesPerPixel = true) {
		this.info = info;
		this.data = data;

		this.twoBytesPerPixel = twoBytesPerPixel;
	}

	public DicomWindowLut(DicomImageInfo info, int[] data, bool twoBytesPerPixel = true) : this(info, ToBytes(data), twoBytesPerPixel) { }

	bool IsSigned() {
		return info.PixelRepresentation == 0x01 && twoBytesPerPixel;
	}

	IEnumerable<int> GetPixelValues() {
		return ReadPixelValues();
	}

	public int[] ComputeLookupTable() {
		double width, centre;
		GetWindow(out width, out centre);
		var lut = BuildLut(info, width, centre);

		var result = new int[twoBytesPerPixel ? (data.Length / 2) : (data.Length)];
		// Negating dkzs shifts a pixel value so the lowest stored value lands on table index 0,
		// matching how BuildLut fills the table from index 0.
		var offset = -info.dkzs();

		int index = 0;
		foreach (var value in GetPixelValues()) {
			var lutIndex = value + offset;                // offset into the lut corresponding to the "actual" value of the pixel (applying pixel representation)
			result[index++] = lut[lutIndex];
		}

		return result;
	}

	static int[] BuildLut(DicomImageInfo info, double width, double centre) {
		// build all our filters
		var lutFilters = new List<ValueFunction> {
			new DicomRescaleMapping(info),
			new LinearScaleMapper(centre, width),
			new GrayscalePaletteLookup(info)
		};

		var first = info.dkzs();
		var last = info.dkzt();
		var lut = new int[65536];
		var index = 0;
		// Entry i holds the mapped value for dkzs + i; for a range of 0 to 4095 this fills indexes
		// 0 to 4095.
		for (var value = first; value <= last; ++value) {
			var mapped = (double)value;
			foreach (var filter in lutFilters) {
				mapped = filter[mapped];
			}

			lut[index++] = (int)(mapped);

		}
		// Entries past the mapped range repeat the last mapped value, so every index up to 65535
		// holds a value.
		var lastValue = lut[index - 1];
		for (var i = index; i < lut.Length; ++i) {
			lut[i] = lastValue;
		}
		return lut;
	}

	static byte[] ToBytes(int[] values) {
		var result = new byte[values.Length];

		for (var i = 0; i < values.Length; ++i) {
			result[i] = (byte)values[i];
		}

		return result;
	}

	static void GetRange(IEnumerable<int> values, out int min, out int max) {
		int minVal = int.MaxValue, maxVal = int.MinValue;
		foreach (var v in values) {
			minVal = Math.Min(minVal, v);
			maxVal = Math.Max(maxVal, v);
		}
		min = minVal;
		max = maxVal;
	}

	IEnumerable<int> ReadPixelValues() {
		var step = twoBytesPerPixel ? 2 : 1;
		if (IsSigned()) {
			// cast directly to signed ints
			for (var i = 0; i < data.Length; i += step) {
				yield return BitConverter.ToInt16(data, i);
			}
		}
		else if (twoBytesPerPixel) {
			// cast directly to unsigned int
			for (var i = 0; i < data.Length; i += step) {
				yield return BitConverter.ToUInt16(data, i);
			}
		}
		else {
			for (var i = 0; i < data.Length; i += step) {
				yield return data[i];
			}
		}
	}

	void GetWindow(out double width, out double centre) {
		// A width within 0.001 of zero, or a centre of zero or less, counts as unset and is
		// replaced from the pixel range; for pixels spanning 100 to 300 this gives width 200 and
		// centre 200.
		bool default_WinWidth = (Math.Abs(info.WindowWidth) < 0.001);
		bool default_WinCentre = (info.WindowCentre <= 0.0);
		if (!default_WinWidth && !default_WinCentre) {
			width = info.WindowWidth;
			centre = info.WindowCentre;
		}
		else {
			int minVal, maxVal;
			GetRange(GetPixelValues(), out minVal, out maxVal);

			width = (default_WinWidth) ? (maxVal - minVal) : info.WindowWidth;
			centre = (default_WinCentre) ? ((minVal + maxVal) / 2.0) : info.WindowCentre;
		}
	}
}
