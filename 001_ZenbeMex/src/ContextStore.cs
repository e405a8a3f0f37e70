/*
 * Compares two image frames approximately. Sizes may differ by up to a quarter of the smaller one,
 * both images are brought to the common size and redrawn into fresh bitmaps, and the pair counts
 * as equal unless more than a fifth of the pixels differ by over 12 in some channel. Every bitmap
 * made along the way is released in nested finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ContextStore : IEqualityComparer<ImageFrame> {
   public ContextStore() {
   }

   public bool Equals(ImageFrame first, ImageFrame second) {
      // The same reference, including two nulls, is equal; exactly one null is not.
      if(first == second) {
         return true;
      } else if(first != null && second != null) {
         Bitmap2 firstBitmap = new Bitmap2(first.amqm());

         try {
            Bitmap2 secondBitmap = new Bitmap2(second.amqm());

            try {
               int width = Math.Min(firstBitmap.cbow(), secondBitmap.cbow());
               int height = Math.Min(firstBitmap.cbox(), secondBitmap.cbox());
               // Widths 100 and 130 give a limit of 25, so the gap of 30 rejects the pair; below 4
               // pixels the limit is 0 and sizes must match exactly.
               if(Math.Abs(firstBitmap.cbow() - secondBitmap.cbow()) > width / 4 || Math.Abs(firstBitmap.cbox() - secondBitmap.cbox()) > height / 4) {
                  return false;
               }

               Size size = new Size(width, height);
               // Rescales only a bitmap whose size differs from the common size; a matching one is
               // used as is.
               Bitmap2 firstScaled = firstBitmap.cbow() != width || firstBitmap.cbox() != height ? firstBitmap.cvfz(firstBitmap.cvgf(), size, firstBitmap.cboy(), firstBitmap.cboz()) : firstBitmap;

               try {
                  Bitmap2 secondScaled = secondBitmap.cbow() != width || secondBitmap.cbox() != height ? secondBitmap.cvfz(secondBitmap.cvgf(), size, secondBitmap.cboy(), secondBitmap.cboz()) : secondBitmap;

                  try {
                     Bitmap2 firstCopy = new Bitmap2(width, height);

                     try {
                        // Pixels are read from these width-by-height copies, so both buffers have
                        // the same layout.
                        firstScaled.cvfz(firstScaled.cvgf(), firstCopy, firstCopy.cvgf());
                        Bitmap2 secondCopy = new Bitmap2(width, height);

                        try {
                           secondScaled.cvfz(secondScaled.cvgf(), secondCopy, secondCopy.cvgf());
                           // The budget is a fifth of the compared pixel count: 200×100 allows
                           // 4000 differing pixels.
                           int allowedDifferences = width * height / 5;
                           int tolerance = 12;
                           int differences = 0;
                           PixelBuffer firstPixels = null;
                           PixelBuffer secondPixels = null;

                           try {
                              firstPixels = firstCopy.cvgm();
                              secondPixels = secondCopy.cvgm();
                              // After scaling, the first image measures width by height, so this
                              // equals the copies' pixel count.
                              int pixelCount = firstScaled.cbow() * firstScaled.cbox();

                              for(int i = 0; i < pixelCount; ++i) {
                                 // A pixel counts once if any of its four channels differs by more
                                 // than the tolerance; a difference of exactly 12 is still a
                                 // match.
                                 if(Math.Abs(firstPixels.dmjf(i) - secondPixels.dmjf(i)) > tolerance || Math.Abs(firstPixels.dmjg(i) - secondPixels.dmjg(i)) > tolerance || Math.Abs(firstPixels.dmji(i) - secondPixels.dmji(i)) > tolerance || Math.Abs(firstPixels.dmjh(i) - secondPixels.dmjh(i)) > tolerance) {
                                    ++differences;
                                 }

                                 // Stops as soon as the budget is exceeded; reaching it exactly
                                 // still leaves the frames equal.
                                 if(differences > allowedDifferences) {
                                    return false;
                                 }
                              }
                           } finally {
                              // Both buffers are handed back in finally, so this also runs on the
                              // early return.
                              if(firstPixels != null) {
                                 firstPixels.dmjf();
                              }

                              if(secondPixels != null) {
                                 secondPixels.dmjf();
                              }

                           }

                           return true;
                        } finally {
                           secondCopy.Dispose();
                        }
                     } finally {
                        firstCopy.Dispose();
                     }
                  } finally {
                     if(secondScaled != null) {
                        secondScaled.Dispose();
                     }

                  }
               } finally {
                  if(firstScaled != null) {
                     firstScaled.Dispose();
                  }

               }
            } finally {
               secondBitmap.Dispose();
            }
         } finally {
            firstBitmap.Dispose();
         }
      } else {
         return false;
      }
   }

   /// <summary>
   /// Equality tolerates size and pixel differences, so every frame shares one hash.
   /// </summary>
   public int GetHashCode(ImageFrame frame) {
      return 0;
   }
}
