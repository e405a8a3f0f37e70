internal static partial class DisplayMetrics
    {
        /// <summary>
        /// Native GDI query used by QueryDeviceCap to read one capability value from a device
        /// context.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(System.IntPtr deviceContext, int index);

        /// <summary>
        /// Returns the desktop vertical resolution divided by the vertical resolution. Both fall
        /// back to 1, so with no device data the factor is 1. For example, 1440 over 1080 gives
        /// about 1.333.
        /// </summary>
        public static float GetScaleFactor()
        {
            float fallback = 1f;
            float logicalHeight = QueryDeviceCap(DeviceCap.VerticalResolution, fallback);
            return QueryDeviceCap(DeviceCap.DesktopVerticalResolution, fallback) / logicalHeight;
        }

        /// <summary>
        /// When the device gives no value, the page width is used, truncated to an int.
        /// </summary>
        public static float GetScreenWidthPixels()
        {
            int fallback = (int)PageSource.GetPageWidth();
            return QueryDeviceCap(DeviceCap.HorizontalResolution, fallback);
        }

        public static float GetScreenHeightPixels()
        {
            int fallback = (int)PageSource.GetPageHeight();
            return QueryDeviceCap(DeviceCap.VerticalResolution, fallback);
        }

        /// <summary>
        /// Divides the vertical logical DPI by 96, with 96 as the fallback, so the result is 1 when
        /// nothing is known. A device at 144 DPI gives 1.5.
        /// </summary>
        public static float GetLogicalDpi()
        {
            return QueryDeviceCap(DeviceCap.LogPixelsY, 96f) / 96f;
        }

        /// <summary>
        /// The scratch graphics object is disposed after reading its vertical DPI.
        /// </summary>
        public static float GetUnitsPerInch()
        {
            using (ScratchGraphics graphics = ScratchGraphics.Create())
            {
                return graphics.DpiY();
            }
        }

        /// <summary>
        /// Every unit helper divides down from units per inch. At 96 per inch this gives about 37.8
        /// per centimeter, 3.78 per millimeter, 16 per pica and 1.333 per point.
        /// </summary>
        public static float GetUnitsPerCentimeter()
        {
            return GetUnitsPerInch() / 2.54f;
        }

        public static float GetUnitsPerMillimeter()
        {
            return GetUnitsPerCentimeter() / 10f;
        }

        public static float GetUnitsPerPica()
        {
            return GetUnitsPerInch() / 6f;
        }

        public static float GetUnitsPerPoint()
        {
            return GetUnitsPerInch() / 72f;
        }

        /// <summary>
        /// Queries the device only when the platform is not flagged as non-Windows; otherwise the
        /// result stays 0. The device context is released in finally, even if the query throws. A
        /// missing native library is ignored only on POSIX platforms and rethrown elsewhere. Any
        /// result of zero or below is replaced by the fallback.
        /// </summary>
        private static float QueryDeviceCap(DeviceCap capability, float fallback)
        {
            float result = 0f;
            try
            {
                if (!PlatformFlags2.IsNonWindowsPlatform())
                {
                    using (ScratchGraphics graphics = ScratchGraphics.Create())
                    {
                        System.IntPtr deviceContext = graphics.GetDeviceContext();
                        try
                        {
                            result = GetDeviceCaps(deviceContext, (int)capability);
                        }
                        finally
                        {
                            graphics.ReleaseDeviceContext(deviceContext);
                        }
                    }
                }
            }
            catch (System.DllNotFoundException)
            {
                if (!PlatformFlags2.IsPosixPlatform())
                {
                    throw;
                }
            }

            if (result <= 0f)
            {
                return fallback;
            }

            return result;
        }
    }
