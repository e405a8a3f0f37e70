/*
 * Holds four layer values: a style state, a name, a size and an options segment. Each sits behind
 * a plain get and set pair that stores and returns what it is given, with no checks, copying or
 * change notices, and until a setter runs its getter returns the field's default.
 */
using System;
using SelneNo;

#pragma warning disable
    internal sealed class LayerInfo
#pragma warning restore
    {
        private GraphicsStyleState layerSource;
        private System.String layerName;
        private SizeF layerSize;
        private StreamSegment layerOptions;
#pragma warning disable
        /// <summary>
        /// Nothing ties the four values together; each setter may be called alone and in any order.
        /// </summary>
        public GraphicsStyleState GetLayerSource()
#pragma warning restore
        {
            return layerSource;
        }
#pragma warning disable
        public void SetLayerSource(GraphicsStyleState state)
#pragma warning restore
        {
            this.layerSource = state;
        }
        
#pragma warning disable
        public System.String GetLayerName()
#pragma warning restore
        {
            return this.layerName;
        }
#pragma warning disable
        public void SetLayerName(System.String s)
#pragma warning restore
        {
            this.layerName = s;
        }
#pragma warning disable
        public SizeF GetLayerSize()
#pragma warning restore
        {
            return this.layerSize;
        }
#pragma warning disable
        public void SetLayerSize(SizeF size)
#pragma warning restore
        {
            this.layerSize = size;
        }
#pragma warning disable
        public StreamSegment GetLayerOptions()
#pragma warning restore
        {
            return this.layerOptions;
        }
#pragma warning disable
        public void SetLayerOptions(StreamSegment segment)
#pragma warning restore
        {
            this.layerOptions = segment;
        }
    }
