/*
 * Splits a multi-page image stream into pages that the loader can process. Open only stores the
 * stream and its name. ReadPages then lazily decodes one frame at a time and hands each frame,
 * re-encoded as BMP, to an ImageLoader built from the pool factory and flag given to the
 * constructor. Dispose closes the stored stream, so the reader owns the stream once Open has been
 * called.
 */
using System;
using System.Drawing;
using Aspose.OMR.Buffers;
using System.IO;
using System.Collections;
using System.Collections.Generic;
namespace Aspose.OMR
{
    sealed class MultiFrameImageReader : ImageSourceBase, System . IDisposable
    {
        System.IO.Stream stream;
        string name;
        bool disposed;
        Aspose.OMR.Buffers.PoolFactory poolFactory;
        bool loaderFlag;
        internal MultiFrameImageReader(Aspose.OMR.Buffers.PoolFactory factory, bool flag)
        {
            poolFactory = factory;
            loaderFlag = flag;
        }

        /// <summary>
        /// Nothing is read here and the result is always true, so format errors only appear when
        /// ReadPages is enumerated.
        /// </summary>
        public bool Open(System.IO.Stream source, string sourceName)
        {
            stream = source;
            name = sourceName;
            return true;
        }

        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// This is an iterator, so the Bitmap is created on the first MoveNext and disposed when
        /// enumeration ends or the enumerator is disposed. It needs Open to have been called before
        /// then.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Aspose.OMR.PageRequest> ReadPages()
        {
            {
                using (var image = new System.Drawing.Bitmap(stream))
                {
                    int frameCount = image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
                    ImageLoader loader = new ImageLoader(poolFactory, loaderFlag);
                    for (int i = 0; i < frameCount; i++)
                    {
                        image.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, i);
                        // Each frame gets its own stream, rewound to the start so LoadPage reads
                        // it from the beginning.
                        System.IO.MemoryStream pageStream = new System.IO.MemoryStream();
                        image.Save(pageStream, System.Drawing.Imaging.ImageFormat.Bmp);
                        pageStream.Seek(0, System.IO.SeekOrigin.Begin);
                        yield return loader.LoadPage(pageStream);
                    }
                }
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. The stream is closed only on the
        /// explicit Dispose path.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

}
