using System.Globalization;
using System;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.WatermarkGuard;
using System.Collections.Generic;

/// <summary>
/// The abstract base holding shared state for page processing.
/// </summary>
internal abstract class PageSampleAggregator
{
	/// <summary>
    /// The service to process watermark image
    /// </summary>
    internal IWatermarkGuardService watermarkService;
    internal Image image;
    internal ContextFlag imageContext;
    internal int currentIndex = 0;
    
    /// <summary>
    /// The collected sample points.
    /// </summary>
    internal readonly List<Vector3D2> samples = new List<Vector3D2>();

    internal StringReader reader = new StringReader(string.Empty);
    internal StringBuilder output = new StringBuilder();
	internal bool isDispersion = false;
    internal readonly SampleBuffer4 sampleBuffer = new SampleBuffer4();
    
    /// <summary>
    /// Initializes a new instance of the <see cref="PageSampleAggregator"/> class.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <param name="image">The image.</param>
    internal PageSampleAggregator(IWatermarkGuardService service, Image image)
    {
        this.watermarkService = service;
        this.image = image;
    }

    /// <summary>
    /// Округлить double до части после запятой равной digits.
    /// </summary>
    /// <param name="value">Округляемое значение.</param>
    /// <param name="digits">Точность округления.</param>
    /// <returns>Округлённое значение.</returns>
    internal static double TruncateToDigits(double value, int digits)
    {
        // Digits outside 1..18 drop the whole fraction; zero and negative counts behave like zero,
        // so RoundVector(v, 0) keeps only integer parts.
        if (digits <= 0 || digits > 18)
        {
            return Math.Truncate(value);
        }
        // This truncates toward zero rather than rounding, so 2.789 with digits 2 gives 2 + 0.78 =
        // 2.78, and -2.789 gives -2.78.
        double a = Math.Truncate(value);
        // Splitting off the integer part first keeps the scaled fraction small, so b * 10^digits
        // stays well inside double range even for large values.
        double b = value - a;
        double deneni = (double)Math.Pow(10, digits);
        b = Math.Truncate(b * deneni) / deneni;
        return a + b;
    }

    /// <summary>
    /// Round the specified value.
    /// </summary>
    /// <param name="value">Some value.</param>
    /// <param name="digits">Some digits.</param>
    /// <returns>Some value.</returns>
    internal static Vector3D2 RoundVector(Vector3D2 value, int digits)
    {
        Vector3D2 p = value;
        return new Vector3D2(TruncateToDigits(p.GetX(), digits), TruncateToDigits(value.GetY(), digits), TruncateToDigits(value.GetZ(), digits));
    }

    /// <summary>
    /// Read to end.
    /// </summary>
    /// <param name="instream">The instream.</param>
    /// <returns>An array of bytes.</returns>
    internal static byte[] ReadAllBytes(Stream instream)
    {
        byte[] Result = null;
        // A null stream yields null rather than an empty array, and callers must check for it.
        if (instream != null)
        {
            using (MemoryStream Ms = new MemoryStream())
            {
                // The stream is rewound before copying, so the whole content is read whatever its
                // position, and it must be seekable.
                instream.Seek(0, SeekOrigin.Begin);
                instream.CopyTo(Ms);
                Result = Ms.ToArray();
            }
        }
        return Result;
    }

    /// <summary>
    /// Converts the given string to string in hexadecimal format
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static string EncodeUtf16Blob(string data)
    {
        // Null input returns an empty string, not null.
        string resultString = string.Empty;

        if (data != null)
        {
            var resultBuilder = new System.Text.StringBuilder();

            //get target byte array
            byte[] dataBytes = System.Text.Encoding.Unicode.GetBytes(data);

            //set values
            short type = 1;
            // Format 1 marks text; DecodeUtf16Blob accepts only type 1 with format 1, and
            // DecodeStreamBlob only format 2.
            short format = 1;//for string
            int len = dataBytes.Length;

            //write values into result string
            resultBuilder.Append(type.ToString(ResourceStrings2.GetString(-923321533)));
            resultBuilder.Append(format.ToString(ResourceStrings2.GetString(-923321533)));
            resultBuilder.Append(len.ToString(ResourceStrings2.GetString(-923413125)));

            //obtain hexnumber string and write into result string.
            for (int i = 0; i < dataBytes.Length; i++)
            {
                resultBuilder.Append(dataBytes[i].ToString(ResourceStrings2.GetString(-923323155)));
            }

            //result string
            resultString = resultBuilder.ToString();
        }

        return resultString;
    }

    /// <summary>
    /// Converts the given byte array to string in hexadecimal format
    /// </summary>
    /// <param name="instream"></param>
    /// <returns></returns>
    internal static string EncodeStreamBlob(Stream instream)
    {
        string resultString = string.Empty;

        if (instream != null)
        {
            var resultBuilder = new System.Text.StringBuilder();

            //get target byte array
            byte[] dataBytes = ReadAllBytes(instream);

            //set values
            short type = 1;
            // Format 2 marks raw bytes, which keeps a stream blob from being decoded as text.
            short format = 2;//for byte array
            int len = dataBytes.Length;

            //write values into result string
            resultBuilder.Append(type.ToString(ResourceStrings2.GetString(-923321533)));
            resultBuilder.Append(format.ToString(ResourceStrings2.GetString(-923321533)));
            resultBuilder.Append(len.ToString(ResourceStrings2.GetString(-923413125)));

            //obtain hexnumber string and write into result string.
            for (int i = 0; i < dataBytes.Length; i++)
            {
                resultBuilder.Append(dataBytes[i].ToString(ResourceStrings2.GetString(-923323155)));
            }

            //result string
            resultString = resultBuilder.ToString();
        }

        return resultString;
    }

    /// <summary>
    /// Converts hexadecimal byte string to string.
    /// </summary>       
    /// <param name="data"></param>
    /// <returns></returns>
    internal static string DecodeUtf16Blob(string data)
    {
        string resultString = string.Empty;

        // Input shorter than the 16-character header gives an empty string; null input throws here
        // instead of returning empty.
        if (data.Length >= 16)
        {
            //get type and format from the source data
            short type = short.Parse(data.Substring(0, 4), NumberStyles.HexNumber);
            short format = short.Parse(data.Substring(4, 4), NumberStyles.HexNumber);
            //get byte array len from the source data
            int len = int.Parse(data.Substring(8, 8), NumberStyles.HexNumber);
            if (1 == type && 1 == format)
            {
                var numList = new List<byte>();
                StringReader sr = new StringReader(data.Substring(16, data.Length - 16));
                int i = 0, dataByte = 0, deneni = 0;
                // If the data runs out early, only the complete pairs are kept and a trailing odd
                // digit is dropped.
                while ((dataByte = sr.Read()) != -1 && i < len * 2)
                {
                    // Any non-hex character throws a FormatException rather than being skipped.
                    int value = int.Parse(((char)dataByte).ToString(), NumberStyles.HexNumber);
                    if (i % 2 == 0)
                    {
                        // An even position holds the high nibble and the next odd one the low
                        // nibble, so "4A" becomes 0x4A.
                        deneni = value << 4;
                    }
                    else
                    {
                        deneni |= value;
                        numList.Add((byte)deneni);
                    }
                    i++;
                }                    
                // An odd byte count leaves a partial UTF-16 unit, which the decoder replaces
                // instead of failing.
                resultString = System.Text.Encoding.Unicode.GetString(numList.ToArray());
            }
        }
        return resultString;
    }

    /// <summary>
    /// Bytes from the hexadecimal byte string
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static Stream DecodeStreamBlob(string data)
    {
        // Null is returned for short input or a type or format that does not match, so callers
        // must check for null.
        Stream resultStream = null;

        if (data.Length >= 16)
        {
            //get type and format from the source data
            short type = short.Parse(data.Substring(0, 4), NumberStyles.HexNumber);
            short format = short.Parse(data.Substring(4, 4), NumberStyles.HexNumber);
            //get byte array len from the source data
            int len = int.Parse(data.Substring(8, 8), NumberStyles.HexNumber);
            // Only type 1 with format 2 is accepted, so a text blob is never returned as bytes.
            if (1 == type && 2 == format)
            {
                var numList = new List<byte>();
                StringReader sr = new StringReader(data.Substring(16, data.Length - 16));
                int i = 0, dataByte = 0, deneni = 0;
                while ((dataByte = sr.Read()) != -1 && i < len * 2)
                {
                    int value = int.Parse(((char)dataByte).ToString(), NumberStyles.HexNumber);
                    if (i % 2 == 0)
                    {
                        deneni = value << 4;
                    }
                    else
                    {
                        deneni |= value;
                        numList.Add((byte)deneni);
                    }
                    i++;
                }                    
                resultStream = new MemoryStream(numList.ToArray());
            }
        }
        return resultStream;
    }

    /// <summary>
    /// Gets the current index.
    /// </summary>
    /// <returns>The current index.</returns>
    internal int GetCurrentIndex()
    {
    	return this.currentIndex;
    }
    
    private void SetCurrentIndex(int value)
    {
        this.currentIndex = value;
    }
    
    /// <summary>
    /// Computes the average of the collected samples.
    /// </summary>
    /// <returns>The average point, or null when there are no samples.</returns>
    internal Vector3D2 ComputeAverage()
    {
    	// Null signals that there are no samples; an empty list gives no point rather than the
    	// origin.
    	Vector3D2 median = null;
        if (samples.Count > 0)
        {
            median = new Vector3D2();
            foreach (var element in samples)
            {
                median += element;
            }
            // Each axis is divided by the sample count after summing, so for (1,2,3) and (2,4,6)
            // the mean is (1.5,3,4.5).
            median.SetX(median.GetX() / samples.Count);
            median.SetY(median.GetY() / samples.Count);
            median.SetZ(median.GetZ() / samples.Count);
            // With zero digits the mean is cut to whole numbers toward zero, so (1.5,3,4.5)
            // becomes (1,3,4).
            median = RoundVector(median, 0);
        }
        return median;
    }
}
