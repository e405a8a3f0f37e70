/*
 * Turns bitmaps stored in the assembly's embedded resources into frozen WPF BitmapImage objects
 * and memoizes them by identifier. Each lookup builds a ResourceManager from the assembly's simple
 * name and a resource base name, reads the object as a System.Drawing bitmap, re-encodes it to PNG
 * in memory, and decodes that into a BitmapImage. Successes and most failures are stored in a
 * static dictionary, so a repeated identifier skips all of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Resources;

namespace DaldaNo
{
    class ResCode
    {
        /// <summary>
        /// The cache is keyed by identifier alone, and a null value records a failed lookup so it
        /// isn't retried. The resource name is not part of the key, so a later call with the same
        /// identifier but a different resource gets the first result.
        /// </summary>
        private static Dictionary<string, BitmapImage> colPNGBitmapImages = new Dictionary<string, BitmapImage>();

        internal static BitmapImage GetPNGBitmapImage(string sIdentifier, string sResource)
        {
            if (string.IsNullOrEmpty(sIdentifier))
                return null;
            if (colPNGBitmapImages.ContainsKey(sIdentifier))
                return colPNGBitmapImages[sIdentifier];

            string sExeName = "";
            try
            {
                sExeName = System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString();
                // The display name is cut at its first comma to leave the assembly's simple name,
                // which is the prefix of the embedded resource names.
                sExeName = sExeName.Substring(0, sExeName.IndexOf(","));
            }
            catch
            { }
            // This return is not cached, so the lookup is attempted again on the next call.
            if (string.IsNullOrEmpty(sExeName))
                return null;

            ResourceManager res_man = null;
            try
            {
                // The base name is "<assembly name>.<sResource>"; for example, sResource "Images"
                // in an assembly named DaldaNo gives "DaldaNo.Images".
                res_man = new System.Resources.ResourceManager(sExeName + "." + sResource, System.Reflection.Assembly.GetExecutingAssembly());
            }
            catch
            {
                res_man = null;
            }

            System.Drawing.Bitmap objBM = null;

            try
            {
                // If res_man is null, or GetObject or the cast throws (for example when the
                // resource set can't be found or the object isn't a Bitmap), the catch retries
                // against the "<assembly name>.en-IE" set.
                objBM = (System.Drawing.Bitmap)res_man.GetObject(sIdentifier);
            }
            catch
            {
                //try default english if key not found
                try
                {
                    res_man = new System.Resources.ResourceManager(sExeName + ".en-IE", System.Reflection.Assembly.GetExecutingAssembly());
                }
                catch
                {
                    colPNGBitmapImages.Add(sIdentifier, null);
                    return null;
                }

                try
                {
                    objBM = (System.Drawing.Bitmap)res_man.GetObject(sIdentifier);
                }
                catch
                {
                    colPNGBitmapImages.Add(sIdentifier, null);
                    return null;
                }
            }

            if (objBM != null)
            {
                System.IO.MemoryStream s = null;
                try
                {
                    s = new System.IO.MemoryStream();
                    // Re-encoding to PNG gives the WPF decoder a byte stream. If this fails, s
                    // ends up null and the method falls through to the cached-null return.
                    objBM.Save(s, System.Drawing.Imaging.ImageFormat.Png);
                }
                catch (Exception ex)
                {
                    try
                    {
                        s.Dispose();
                    }
                    catch
                    { }
                    try
                    {
                        s = null;
                    }
                    catch
                    { }
                }
                objBM.Dispose();
                objBM = null;

                if (null != s)
                {
                    BitmapImage bitmapResult=null;
                    //now load in the BitmapImage
                    try
                    {
                        bitmapResult = new BitmapImage();
                        bitmapResult.BeginInit();

                        // The image gets its own stream over a copy of the bytes, so s can be
                        // closed and disposed below.
                        bitmapResult.StreamSource = new MemoryStream(s.ToArray());
                        bitmapResult.EndInit();
                        try
                        {
                            // Freezing makes the cached image read-only and usable from threads
                            // other than the one that created it.
                            if (bitmapResult.CanFreeze)
                                bitmapResult.Freeze();
                        }
                        catch
                        { }


                        s.Close();
                        s.Dispose();
                        s = null;
                        colPNGBitmapImages.Add(sIdentifier, bitmapResult);
                        return bitmapResult;
                    }
                    catch (Exception ex1)
                    {
                        if (null != s)
                        {
                            s.Close();
                            s.Dispose();
                            s = null;
                        }
                        if (null != bitmapResult)
                        {
                            try
                            {
                                // Tries to end the pending initialization before the partly built
                                // image is discarded and null is cached.
                                bitmapResult.EndInit();
                            }
                            catch
                            { }
                            bitmapResult = null;
                            colPNGBitmapImages.Add(sIdentifier, null);
                            return null;
                        }

                    }

                }
            }

            // Reached when the bitmap was null or the PNG encoding failed; null is cached so the
            // identifier is not looked up again.
            colPNGBitmapImages.Add(sIdentifier, null);
            return null;
        }
    }
}
