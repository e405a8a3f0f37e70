/*
 * Brightens each colour channel of a block of packed 32-bit pixels so that channel's
 * high-percentile level moves toward a target value, while alpha and each channel's darkest values
 * stay as they are. ProcessRows checks its lists and passes them to Apply, together with the area
 * from base.awev(). Apply unpacks the channels in parallel into one shared WhiteBalanceState and
 * finds each channel's low and high percentiles. It then derives a clamped scale and a protection
 * threshold per channel and repacks every pixel in a second parallel pass.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class AutoWhiteBalanceProcessor : RegionCachingFilter
{
   private readonly int targetHighPercentile;
   private readonly int targetValue;
   private readonly float maxScale;
   private readonly int lowPercentile;
   private readonly int protectedDarkOffset;

   public AutoWhiteBalanceProcessor(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
   {
      SelneNo.ImageFilters.FilterOptions.AutoWhiteBalanceFilterOptions balanceOptions =
          options as SelneNo.ImageFilters.FilterOptions.AutoWhiteBalanceFilterOptions;
      if (balanceOptions == null)
      {
         // The 'as' cast gives null both for null options and for options of another type, so
         // either case throws here.
         throw new System.ArgumentNullException(StringTable.GetString(1522773633), StringTable.GetString(1522773642));
      }
      this.lowPercentile = balanceOptions.LowPercentile;
      this.targetHighPercentile = balanceOptions.TargetHighPercentile;
      this.targetValue = balanceOptions.TargetValue;
      this.maxScale = balanceOptions.MaxScale;
      this.protectedDarkOffset = balanceOptions.ProtectedDarkOffset;
   }

   protected override void ProcessRows(IList<int> source, IList<int> destination)
   {
      if (source == null || destination == null)
      {
         throw new System.ArgumentNullException(StringTable.GetString(1522773743));
      }
      // The area from base.awev() supplies the width and height that fix how many pixels Apply
      // reads and writes.
      Apply(source, destination, base.awev());
   }

   private void Apply(IList<int> source, IList<int> destination, SelneNo.Rectangle area)
   {
      WhiteBalanceState state = new WhiteBalanceState();
      state.source = source;
      state.destination = destination;
      int width = area.Width;
      // Both lists must hold at least width × height entries. Entries past that count are neither
      // read nor written.
      int pixelCount = width * area.Height;
      if (state.source.Count < pixelCount || state.destination.Count < pixelCount)
      {
         throw new System.ArgumentException(StringTable.GetString(1522773682));
      }
      state.redChannel = new int[pixelCount];
      state.greenChannel = new int[pixelCount];
      state.blueChannel = new int[pixelCount];
      // Unpacking has to finish before any percentile lookup, because FindHistogramPercentileIndex
      // reads the filled channel arrays.
      ParallelRunner.ParallelForRange(0, pixelCount, state.UnpackChannels);
      int redHigh = HistogramThreshold.FindHistogramPercentileIndex(state.redChannel, pixelCount, this.targetHighPercentile);
      int greenHigh = HistogramThreshold.FindHistogramPercentileIndex(state.greenChannel, pixelCount, this.targetHighPercentile);
      int blueHigh = HistogramThreshold.FindHistogramPercentileIndex(state.blueChannel, pixelCount, this.targetHighPercentile);
      // The low percentile is the pivot of the stretch in RepackPixel and the base of the
      // dark-protection threshold.
      state.redLow = HistogramThreshold.FindHistogramPercentileIndex(state.redChannel, pixelCount, this.lowPercentile);
      state.greenLow = HistogramThreshold.FindHistogramPercentileIndex(state.greenChannel, pixelCount, this.lowPercentile);
      state.blueLow = HistogramThreshold.FindHistogramPercentileIndex(state.blueChannel, pixelCount, this.lowPercentile);
      float redRange = redHigh - state.redLow;
      float greenRange = greenHigh - state.greenLow;
      float blueRange = blueHigh - state.blueLow;
      // If any channel spans fewer than 50 levels between its low and high percentile, every scale
      // is capped at 1.15 instead of maxScale. For example, red low 40 and high 80 gives a range
      // of 40, so the cap is 1.15.
      float scaleLimit = System.Math.Min(redRange, System.Math.Min(greenRange, blueRange)) < 50f ? 1.15f : maxScale;
      // The tiny addend keeps a high percentile of 0 from dividing by zero. For example, target
      // 240 and high 200 give 1.2, which becomes 1.15 under that cap. A high above the target
      // gives a scale below 1, which the clamp raises to 1, so channels are never darkened.
      state.redScale = this.targetValue / (redHigh + 1e-06f);
      state.greenScale = this.targetValue / (greenHigh + 1e-06f);
      state.blueScale = this.targetValue / (blueHigh + 1e-06f);
      state.redScale = GeometryMath.Clamp(state.redScale, 1f, scaleLimit);
      state.greenScale = GeometryMath.Clamp(state.greenScale, 1f, scaleLimit);
      state.blueScale = GeometryMath.Clamp(state.blueScale, 1f, scaleLimit);
      state.redThreshold = state.redLow + protectedDarkOffset;
      state.greenThreshold = state.greenLow + protectedDarkOffset;
      state.blueThreshold = state.blueLow + protectedDarkOffset;
      ParallelRunner.ParallelForRange(0, pixelCount, state.RepackPixel);
   }


   /// <summary>
   /// Holds the data shared by the two parallel passes. Each call reads and writes only its own
   /// index, and Apply fills the low, scale and threshold fields between the passes.
   /// </summary>
   private sealed class WhiteBalanceState
   {
      public IList<int> source;
      public int[] redChannel;
      public int[] greenChannel;
      public int[] blueChannel;
      public int redLow;
      public float redScale;
      public int greenLow;
      public float greenScale;
      public int blueLow;
      public float blueScale;
      public int redThreshold;
      public int greenThreshold;
      public int blueThreshold;
      public IList<int> destination;

      public WhiteBalanceState()
      { }

      internal void UnpackChannels(int index)
      {
         int pixel = this.source[index];
         // Bits 16–23, 8–15 and 0–7 become the three channels. Alpha is not stored here;
         // RepackPixel reads it again from source.
         this.redChannel[index] = pixel >> 16 & 255;
         this.greenChannel[index] = pixel >> 8 & 255;
         this.blueChannel[index] = pixel & 255;
      }

      internal void RepackPixel(int index)
      {
         int red, green, blue;
         int newRed, newGreen, newBlue;
         int alpha = this.source[index] >> 24 & 255;
         red = this.redChannel[index];
         green = this.greenChannel[index];
         blue = this.blueChannel[index];
         // Values are stretched away from the channel's low percentile, and the result is clamped
         // to 0–255 and truncated. For example, low 20, scale 1.2 and value 120 give 100 × 1.2 +
         // 20 = 140.
         newRed = (int)GeometryMath.Clamp((red - this.redLow) * this.redScale + this.redLow, 0f, 255f);
         newGreen = (int)GeometryMath.Clamp((green - this.greenLow) * this.greenScale + this.greenLow, 0f, 255f);
         newBlue = (int)GeometryMath.Clamp((blue - this.blueLow) * this.blueScale + this.blueLow, 0f, 255f);
         // Values under low + protectedDarkOffset keep their original level, which leaves dark
         // regions untouched.
         if (red < this.redThreshold)
         {
            newRed = red;
         }
         if (green < this.greenThreshold)
         {
            newGreen = green;
         }
         if (blue < this.blueThreshold)
         {
            newBlue = blue;
         }
         // Alpha goes back into bits 24–31 unchanged.
         this.destination[index] = alpha << 24 | newRed << 16 | newGreen << 8 | newBlue;
      }
   }
}
