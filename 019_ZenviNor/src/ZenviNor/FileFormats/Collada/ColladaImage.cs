using System;

namespace ZenviNor.FileFormats.Collada
{
    /// <summary>
    /// Image built from a parsed COLLADA document. Width, Height and Is3D come only from the bounds
    /// found in the constructor.
    /// </summary>
    public sealed class ColladaImage : Image
    {
        private Collada.FileParser.Elements.Collada document;
        private Vector3D2 minBounds = Vector3D2.Empty;
        private Vector3D2 maxBounds = Vector3D2.Empty;

        /// <summary>
        /// If the document or its scene is null, or the factory makes no reader, this returns early
        /// and the bounds stay Vector3D2.Empty.
        /// </summary>
        internal ColladaImage(FileParser.Elements.Collada colladaData)
        {
            SetDocument(colladaData);
            if (GetDocument() == null || GetDocument().Scene == null)
            {
                return;
            }

            DefaultTbzFactory factory = new DefaultTbzFactory(GetDocument().Scene);
            ColladaReaderBase reader = factory.CreateHandler();
            if (reader == null)
            {
                return;
            }

            Vector3D2 min, max;
            // The bounds are stored only when the reader reports success. Otherwise both fall back
            // to Vector3D2.Empty.
            if (reader.TryReadInputs(factory, GetDocument(), out min, out max))
            {
                SetMinBounds(min);
                SetMaxBounds(max);
                return;
            }

            // Couldn't determine bounds.
            SetMinBounds(Vector3D2.Empty);
            SetMaxBounds(Vector3D2.Empty);
        }

        /// <summary>
        /// Gets value indicating whether coresponding file has been cached in 
        /// design format or work with original file.
        /// </summary>
        public override bool IsCached
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the width of image.
        /// </summary>
        public override int Width
        {
            get
            {
                // The span is truncated toward zero, so min X 0.5 and max X 10.9 give a width of
                // 10. Abs makes the order of min and max irrelevant.
                int result =
                    (int)Math.Abs(GetMinBounds().GetX() - GetMaxBounds().GetX());
                return result;
            }
        }

        /// <summary>
        /// Gets the height of image.
        /// </summary>
        public override int Height
        {
            get
            {
                int result =
                    (int)Math.Abs(GetMinBounds().GetY() - GetMaxBounds().GetY());
                return result;
            }
        }

        internal Collada.FileParser.Elements.Collada GetDocument()
        {
            return document;
        }

        private void SetDocument(Collada.FileParser.Elements.Collada colladaData)
        {
            document = colladaData;
        }

        internal Vector3D2 GetMinBounds()
        {
            return minBounds;
        }

        private void SetMinBounds(Vector3D2 value)
        {
            minBounds = value;
        }

        internal Vector3D2 GetMaxBounds()
        {
            return maxBounds;
        }
        private void SetMaxBounds(Vector3D2 value)
        {
            maxBounds = value;
        }

        internal override bool Is3D
        {
            // The Z span is truncated before the test, so a depth under one unit, such as 0.7,
            // counts as flat.
            get { return (int)Math.Abs(GetMinBounds().GetZ() - GetMaxBounds().GetZ()) != 0; }
        }
    }
}
