/*
 * A partial raw-data loader on RawDataExporterBase that requires settings and stores an inner
 * loader. Process packs itself and its arguments into an object array and hands them, with an
 * opened resource and a fixed string, to a BridgeInvoker, so the loading itself happens in the
 * invoked code. The overload taking LoadOptions drops the options and forwards.
 */
using SelneNo;

internal sealed class RawDataPartialLoader : RawDataExporterBase, IPartialRawDataLoader
    {
        private readonly IPartialRawDataLoader innerLoader;
        private readonly RawDataSettings settings;

        public RawDataPartialLoader(RasterImage image, Rectangle bounds, RawDataSettings settings, IPartialRawDataLoader innerLoader)
            : base(image, bounds)
        {
            // Only settings is checked; innerLoader is stored as given, null included.
            if (settings == null)
            {
                throw new System.ArgumentNullException(StringDecoder.DecodeString(312916607));
            }
            this.innerLoader = innerLoader;
            this.settings = settings;
        }

        public void Process(Rectangle area, byte[] area_data, Point point1, Point point2)
        {
            // The array holds this first, then the arguments in parameter order.
            object[] array = new object[5];
            array[0] = this;
            array[1] = area;
            array[2] = area_data;
            array[3] = point1;
            array[4] = point2;
            BridgeInvoker invoker = Resources.CreateInvoker();
            invoker.Invoke(Resources.OpenResource(), "pbO`a1,CTb", array);
        }

        public void Process(Rectangle area, byte[] area_data, Point point1, Point point2, LoadOptions options)
        {
            Process(area, area_data, point1, point2);
        }
    }
