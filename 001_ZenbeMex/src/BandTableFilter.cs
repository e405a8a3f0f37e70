/*
 * Wraps an inner DefaultOptions6 composer and, when a spec is configured, rewrites each composed
 * block of int pixels using a per-band shift table and a mask marked by a walker. Load reads the
 * spec and flags from a ConfigStore. ParseSpec expands each entry into LayerItems, and the item
 * set selects SpanCoverageMap or MorphologyFilter as the walker. The constructor fills bandLevels
 * by stepping the options through its rows. ComposeRight lets the inner options compose first, has
 * the walker mark a scratch IntRaster, then updates the block's pixels and counters. Resize and
 * Commit also clear the walker's visited state.
 */
using System;
using System.Collections.Generic;

internal sealed class BandTableFilter : ForwardingWrapper, IGlyphComposer, IIntRange, ICounterSet
{
   /// <summary>
   /// Shift per [first index][column], sized Release() by Skew() in BuildBandLevels and read by
   /// ComposeRight as [cachedCount][row]; stays null while the filter is disabled.
   /// </summary>
   private int[][] bandLevels;
   private bool enabled;
   private bool inverted;
   /// <summary>
   /// Blocks whose cell.equy is at or below this value are accepted whole without a per-pixel
   /// rewrite; Load passes -1 when no spec is configured.
   /// </summary>
   private int threshold;
   private SegmentWalker walker;
   /// <summary>
   /// Scratch mask reused by every ComposeRight call; its pixel array is replaced only when a
   /// larger block arrives.
   /// </summary>
   private IntRaster raster;
   private DefaultOptions6 options;

   public BandTableFilter(DefaultOptions6 options, SegmentWalker walker, bool enabled, int threshold, bool inverted, DocumentLayoutSet layout) : base(options)
   {
      this.options = options;
      this.threshold = threshold;

      // Walker, raster, band levels and inversion are set up only when enabled; ComposeRight,
      // Resize and Commit check enabled before touching them.
      if (this.enabled = enabled)
      {
         this.walker = walker;
         raster = new IntRaster();

         BuildBandLevels(layout);
         this.inverted = inverted;
      }
   }

   #region Constants
   /// <summary>
   /// Four rows of configuration keys registered with the ConfigStore in Load; the first entry of
   /// each row has the same lookup id that Load then reads for the spec, the inverted flag, the
   /// shade count and the uniform switch, in that order.
   /// </summary>
   private static readonly string[][] keyTable = new[]
      {
            new[] { StringTable2.Lookup(-2076517860), StringTable2.Lookup(-2076515815), StringTable2.Lookup(-2076515710), null },
            new[] { StringTable2.Lookup(-2076515086), StringTable2.Lookup(-2076479440), StringTable2.Lookup(-2076515091), StringTable2.Lookup(-2076767933) },
            new[] { StringTable2.Lookup(-2076514309), StringTable2.Lookup(-2076514328), StringTable2.Lookup(-2076514790), StringTable2.Lookup(-2077001319) },
            new[] { StringTable2.Lookup(-2076534492), StringTable2.Lookup(-2076479440), StringTable2.Lookup(-2076534443), StringTable2.Lookup(-2076767933) }
         };
   #endregion

   #region Methods

   [System.Runtime.CompilerServices.SpecialName]
   public int ItemCount()
   {
      return options.ItemCount();
   }

   [System.Runtime.CompilerServices.SpecialName]
   public int RowCount()
   {
      return options.RowCount();
   }

   public SegmentWalker GetTable()
   {
      return walker;
   }

   public bool IsInverted()
   {
      return inverted;
   }

   public static string[][] GetKeyTable()
   {
      return keyTable;
   }

   public bool IsValidPair(int first, int second)
   {
      return options.IsValidPair(first, second);
   }

   public CellRange GetRange(int first, int second)
   {
      return options.GetRange(first, second);
   }

   public static BandTableFilter Load(DefaultOptions6 options, ConfigStore config, DocumentLayoutSet layout)
   {
      var list = new List<LayerItem>(10);
      SegmentWalker walker = null;

      config.bsam('R', ConfigStore.bsaq(keyTable));

      // Without a spec the filter is built disabled with threshold -1, so ComposeRight returns
      // whatever the inner options produce.
      string spec = config.bsam(StringTable2.Lookup(-2076517860));
      if (spec == null)
         return new BandTableFilter(options, null, false, -1, false, layout);

      int shadeCount = config.bsao(StringTable2.Lookup(-2076514309));
      bool inverted = config.bsan(StringTable2.Lookup(-2076515086));
      // The flag is negated: setting it forces MorphologyFilter even when every item passes the
      // check below.
      bool uniform = !config.bsan(StringTable2.Lookup(-2076534492));

      ParseSpec(spec, options.Skew(), list);

      var items = new LayerItem[list.Count];
      list.CopyTo(items);

      // uniform survives only if every parsed item has bipd set; a single item without it selects
      // MorphologyFilter. With no items the loop is skipped and SpanCoverageMap is built over an
      // empty array.
      if (uniform)
      {
         for (int j = items.Length - 1; j >= 0; j--)
         {
            if (!items[j].bipd)
            {
               uniform = false;
               break;
            }
         }
      }
      if (uniform)
         walker = new SpanCoverageMap(items, options.Skew());
      else
         walker = new MorphologyFilter(items, options.Skew(), options);

      return new BandTableFilter(options, walker, true, shadeCount, inverted, layout);
   }

   /// <summary>
   /// Appends to the caller's list and returns it. A 'c' token sets a mask through GridBase.crnn
   /// that limits every later entry to the indices it marks, until the next 'c'. Each 'R', 'C' or
   /// 'A' entry adds one LayerItem per index in 0..count-1, or only per marked index. Example:
   /// count 3 and mask {true,false,true}, then "R 1 2 3 4" adds items for indices 0 and 2.
   /// </summary>
   protected internal static List<LayerItem> ParseSpec(string spec, int count, List<LayerItem> items)
   {
      string token;
      LayerItem item;
      int i;
      bool[] mask = null;
      int entries = 0;

      var tokenizer = new ErrorReporter2.TextTokenizer(spec);

      while (tokenizer.edqo())
      {
         token = tokenizer.edqn();

         char c = token[0];
         switch (c)
         {
            case 'c':
               mask = GridBase.crnn(token, count);
               break;
            case 'R':
               entries++;
               int e0, e1, e2, e3;
               // Parse failures become ArgumentException: a FormatException message carries the
               // offending token, and an ArgumentOutOfRangeException raised while reading the four
               // values is rewrapped.
               try
               {
                  token = tokenizer.edqn();
                  e0 = int.Parse(token);
                  token = tokenizer.edqn();
                  e1 = int.Parse(token);
                  token = tokenizer.edqn();
                  e2 = int.Parse(token);
                  token = tokenizer.edqn();
                  e3 = int.Parse(token);
               }
               catch (FormatException ex)
               {
                  throw new System.ArgumentException(StringTable2.Lookup(-2076534763) + token, ex);
               }
               catch (System.ArgumentOutOfRangeException ex)
               {
                  throw new System.ArgumentException(StringTable2.Lookup(-2076534751), ex);
               }

               if (mask != null)
               {
                  for (i = 0; i < count; i++)
                  {
                     if (mask[i])
                     {
                        item = new LayerItem(i, e0, e1, e2, e3);
                        items.Add(item);
                     }
                  }
               }
               else
               {
                  for (i = 0; i < count; i++)
                  {
                     item = new LayerItem(i, e0, e1, e2, e3);
                     items.Add(item);
                  }
               }
               break;
            case 'C':
               entries++;
               int e4, e5, e6;
               // Same error handling as the 'R' case, for three values.
               try
               {
                  token = tokenizer.edqn();
                  e4 = int.Parse(token);
                  token = tokenizer.edqn();
                  e5 = int.Parse(token);
                  token = tokenizer.edqn();
                  e6 = int.Parse(token);
               }
               catch (FormatException ex)
               {
                  throw new System.ArgumentException(StringTable2.Lookup(-2076534680) + token, ex);
               }
               catch (System.ArgumentOutOfRangeException ex)
               {
                  throw new System.ArgumentException(StringTable2.Lookup(-2076534652), ex);
               }

               if (mask != null)
               {
                  for (i = 0; i < count; i++)
                  {
                     if (mask[i])
                     {
                        item = new LayerItem(i, e4, e5, e6);
                        items.Add(item);
                     }
                  }
               }
               else
               {
                  for (i = 0; i < count; i++)
                  {
                     item = new LayerItem(i, e4, e5, e6);
                     items.Add(item);
                  }
               }
               break;
            case 'A':
               entries++;
               ColorTable colors = null;

               string source;
               try
               {
                  source = tokenizer.edqn();
               }
               catch (System.ArgumentOutOfRangeException ex)
               {
                  throw new System.ArgumentException(StringTable2.Lookup(-2076534579), ex);
               }

               // An IOException from ColorTable becomes InvalidOperationException; one ColorTable
               // instance is shared by every item this entry adds.
               try
               {
                  colors = new ColorTable(source);
               }
               catch (System.IO.IOException ex)
               {
                  throw new System.InvalidOperationException(StringTable2.Lookup(-2076533994), ex);
               }

               if (mask != null)
               {
                  for (i = 0; i < count; i++)
                  {
                     if (mask[i])
                     {
                        item = new LayerItem(i, colors);
                        items.Add(item);
                     }
                  }
               }
               else
               {
                  for (i = 0; i < count; i++)
                  {
                     item = new LayerItem(i, colors);
                     items.Add(item);
                  }
               }
               break;
            default:
               // Any other leading character stops parsing; the message carries the number of
               // items added so far.
               throw new System.InvalidOperationException(StringTable2.Lookup(-2076533974) + items.Count.ToString());
         }
      }
      return items;
   }

   /// <summary>
   /// Both directions share one implementation.
   /// </summary>
   public ListLevelBase ComposeLeft(int row, ListLevelBase level)
   {
      return ComposeRight(row, level);
   }

   public ListLevelBase ComposeRight(int row, ListLevelBase level)
   {
      int width, height;
      IntRaster target = raster;
      int[] mask;
      int pos, maskIndex, shift, hits;
      int[] pixels;
      int stride, marked;
      int key = int.MaxValue;
      hits = 0;
      level = options.ComposeLeft(row, level);
      if (!enabled || level == null)
         return level;

      //	Get the source pixels.
      pixels = (int[]) level.GetValue();

      CellRange cell = level.dull;
      bool belowThreshold;

      int left = level.dulh;
      int top = level.duli;
      width = level.dulm;
      height = level.duln;

      // Decided before the walker runs; a block at or below threshold is kept even when HitTest
      // finds nothing.
      belowThreshold = (cell.equy <= threshold);


      // Reuses the raster's array when it holds at least width*height entries and zeroes only that
      // prefix; otherwise it allocates and installs a new one. Example: a 4x2 block over a
      // 12-entry array clears indices 0..7.
      mask = target.GetPixels();
      if ((mask == null) || (width * height > mask.Length))
      {
         mask = new int[width * height];
         target.SetPixels(mask);
      }
      else
      {
         pos = width * height - 1;
         for (; pos >= 0; pos--)
            mask[pos] = 0;
      }

      target.dxrr = left;
      target.dxrs = top;
      target.dxrt = width;
      target.dxru = height;

      CellRange range = options.GetRange(cachedCount, row);

      // bandLevels is indexed [cachedCount][row], so cachedCount must be below Release() and row
      // below Skew() as sized in BuildBandLevels.
      shift = bandLevels[cachedCount][row];

      // A false HitTest drops a block above threshold by zeroing dulv; a block at or below
      // threshold continues regardless.
      if (!walker.HitTest(target, range, shift, row))
      {
         if (!belowThreshold)
         {
            level.dulv = 0;
            return level;
         }
      }

      level.dulv = level.restart;

      if (belowThreshold)
      {
         // dulr moves two bits per shift step, so shift 3 shifts it left by 6; dulu becomes the
         // full block size.
         level.dulr = level.dulr << (shift << 1);
         level.dulu = width * height;
         return level;
      }

      // Inverted mode only counts marked mask entries and leaves pixels and restart unchanged. The
      // block gets the same dulr/dulu update as the threshold case only if at least one entry is
      // marked.
      if (inverted)
      {
         stride = level.dulp - width;
         maskIndex = height * width - 1;
         pos = level.dulo + level.dulp * (height - 1) + width - 1;
         marked = 0;
         for (int j = height; j > 0; j--)
         {
            for (int i = width - 1; i >= 0; i--)
            {
               if (mask[maskIndex] != 0)
                  marked++;
               pos--;
               maskIndex--;
            }
            pos -= stride;
         }
         if (marked != 0)
         {
            level.dulr = level.dulr << (shift << 1);
            level.dulu = width * height;
         }
         return level;
      }
      // key selects the top restart bits below the sign bit: restart 3 gives 7 << 28 = 0x70000000.
      key = ((1 << level.restart) - 1) << (31 - level.restart);
      stride = level.dulp - width;
      maskIndex = height * width - 1;
      // pos starts at the block's last pixel in a buffer with row pitch dulp, starting from offset
      // dulo. After each row, stride = dulp - width moves it back to the end of the previous row.
      // Example: dulo 0, dulp 10, width 4, height 2 starts at 13, walks 13..10, then 9 - 6 = 3,
      // the end of row 0.
      pos = level.dulo + level.dulp * (height - 1) + width - 1;
      for (int j = height; j > 0; j--)
      {
         for (int i = width; i > 0; i--)
         {
            // height now holds the pixel value; the row count is already in j and the products
            // above are computed, so nothing after this reads it as a height.
            height = pixels[pos];
            if (mask[maskIndex] != 0)
            {
               // Marked pixels keep their sign and their top restart magnitude bits. Unmarked
               // pixels keep the sign, and their magnitude is shifted right by shift.
               pixels[pos] = (int) (int.MinValue & height) | ((height & key));
               hits++;
            }
            else
               pixels[pos] = (int) (int.MinValue & height) | (((height & int.MaxValue) >> shift));
            pos--;
            maskIndex--;
         }
         pos -= stride;
      }
      // restart grows by shift, so a later call builds a wider key; dulu reports how many pixels
      // were marked.
      level.restart += shift;
      level.dulu = hits;
      return level;
   }

   public bool HasTable()
   {
      return enabled;
   }

   /// <summary>
   /// Both overrides reset the walker's visited state after the base call, and only when enabled.
   /// </summary>
   public override void Resize(int first, int second)
   {
      base.Resize(first, second);
      if (enabled)
         walker.ResetVisited();
   }

   public override void Commit()
   {
      base.Commit();
      if (enabled)
         walker.ResetVisited();
   }

   /// <summary>
   /// Stores options.dswv(i) for each column of each row, walking columns last to first, and passes
   /// each value to the layout context through bsgf. Resize(0,0) runs before and after, and Commit
   /// advances between rows but not after the last one. These calls go to options directly, not to
   /// this class's overrides, so the walker is not reset here.
   /// </summary>
   private void BuildBandLevels(DocumentLayoutSet layout)
   {
      ColorValue context = layout.ContextCore;

      int rows = options.Release();
      int columns = options.Skew();

      bandLevels = new int[rows][];
      for (int k = 0; k < rows; k++)
      {
         bandLevels[k] = new int[columns];
      }

      options.Resize(0, 0);

      for (int j = 0; j < rows; j++)
      {
         for (int i = columns - 1; i >= 0; i--)
         {
            int value = options.dswv(i);
            bandLevels[j][i] = value;
            context.bsgf(j, i, value);
         }
         if (j < rows - 1)
            options.Commit();
      }
      options.Resize(0, 0);
   }
   #endregion
}
