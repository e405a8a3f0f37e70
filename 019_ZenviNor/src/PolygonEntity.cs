/*
 * Polygon geometry with display attributes: a vertex array plus a separate closing vertex, with
 * scale, label, layer, style, visibility, lock and colour values. GetRelated builds edges by
 * joining each vertex to the one before it and the first vertex to the last. The translate, scale
 * and basis-transform methods apply one operation to every vertex and then to the closing vertex.
 * Two LoadProperties overloads fill the colour, layer name, scale and locked flag from IFC values.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class PolygonEntity : IRelatedItems, IObserverBase
    {
        #region Properties

        /// <summary>
        /// Gets the edges between each vertex and the one before it; the first vertex is joined to the last one.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public List<LineSegment4> GetRelated()
        {
            // For vertices A, B, C the result is (A,C), (B,A), (C,B); a single vertex gives (A,A),
            // an empty array gives an empty list, and a null array throws.
            List<LineSegment4> refpathGlob = new List<LineSegment4>();
            for (int index = 0; index < this.GetVertices().Length; index++)
            {
                if (index == 0) refpathGlob.Add(new LineSegment4(this.GetVertices()[index], GetVertices()[GetVertices().Length - 1]));
                else refpathGlob.Add(new LineSegment4(this.GetVertices()[index], GetVertices()[index - 1]));
            }
            return refpathGlob;
        }

        private double scale;
        internal double GetScale()
        {
            return scale;
        }

        private void SetScale(double value)
        {
            scale = value;
        }

        private string label;
        internal string GetLabel()
        {
            return label;
        }

        internal void SetLabel(string value)
        {
            label = value;
        }

        private Vector34[] vertices;
        internal Vector34[] GetVertices()
        {
            return vertices;
        }

        internal void SetVertices(Vector34[] value)
        {
            vertices = value;
        }

        private string layerName;
        internal string GetLayerName()
        {
            return layerName;
        }

        private void SetLayerName(string value)
        {
            layerName = value;
        }

        private string styleName;
        internal string GetStyleName()
        {
            return styleName;
        }

        internal void SetStyleName(string value)
        {
            styleName = value;
        }

        private bool hidden;
        internal bool GetHidden()
        {
            return hidden;
        }

        internal void SetHidden(bool value)
        {
            hidden = value;
        }

        private bool locked;
        internal bool GetLocked()
        {
            return locked;
        }

        internal void SetLocked(bool value)
        {
            locked = value;
        }

        private bool closed;
        internal bool GetClosed()
        {
            return closed;
        }

        internal void SetClosed(bool value)
        {
            closed = value;
        }

        /// <summary>
        /// Kept apart from the vertex array, so it takes part in transforms but never appears in
        /// the edges from GetRelated.
        /// </summary>
        private Vector34 closingVertex;
        internal Vector34 GetClosingVertex()
        {
            return closingVertex;
        }

        internal void SetClosingVertex(Vector34 value)
        {
            closingVertex = value;
        }

        private ArgbColor3 color;
        internal ArgbColor3 GetColor()
        {
            return color;
        }

        private void SetColor(ArgbColor3 value)
        {
            color = value;
        }

        /// <summary>
        /// Calls Add with the given vector on each vertex and then on the closing vertex; a null
        /// vertex array throws before the closing vertex is reached.
        /// </summary>
        public void ApplyLayer(Vector34 entity)
        {
            foreach (var item in this.GetVertices()) item.Add(entity);
            this.GetClosingVertex().Add(entity);
        }

        /// <summary>
        /// Passes the same factor to Scale on each vertex and on the closing vertex.
        /// </summary>
        public void ApplyWidth(double angle)
        {
            foreach (var item in this.GetVertices()) item.Scale(angle);
            this.GetClosingVertex().Scale(angle);
        }

        /// <summary>
        /// Delegates to the three-argument overload with null as the middle vector.
        /// </summary>
        public void __nef80a48b37abbd5e98002a1d(Vector34 block, Vector34 parent)
        {
            this.__nef80a48b37abbd5e98002a1d(block, null, parent);
        }

        public void __nef80a48b37abbd5e98002a1d(Vector34 block, Vector34 previous, Vector34 parent)
        {
            foreach (var item in this.GetVertices()) Vector3Math.ApplyBasisTransform(item, block, previous, parent);
            Vector3Math.ApplyBasisTransform(this.GetClosingVertex(), block, previous, parent);
        }

        internal void LoadProperties(IIfcSelectHolder2 value)
        {
            // A null value leaves every property unchanged; the same rule applies in the string
            // overload below.
            if (value == null) return;

            if (value.GetSelect() != null && value.GetSelect().Value is IIfcMeasure)
            {
                var linetypecolor = (IIfcMeasure)value.GetSelect().Value;
                // Each component is a fraction scaled by 255 and truncated: magnitude 0.5 gives
                // 127 and 1.0 gives 255.
                this.SetColor(new ArgbColor3((int)(linetypecolor.GetMagnitude() * 255), (int)(linetypecolor.GetScale() * 255), (int)(linetypecolor.GetBias() * 255)));
            }
        }

        internal void LoadProperties(IIfcStringEntity value)
        {
            if (value == null) return;

            // Takes the first string, or null when the list is empty.
            if (value.GetStringValues() != null)
                this.SetLayerName(value.GetStringValues().FirstOrDefault());

            double length;
            // Scale changes only when a number is present; otherwise the earlier value stays.
            if (value.TryGetNumber(out length))
                this.SetScale(length);

            if (value.GetStringValue() != null)
            {
                // Locked is set only when the string matches one of two resource strings, and it
                // is never cleared here, so an earlier true value persists.
                if (value.GetStringValue() == ResourceStrings2.GetString(-923398787) || value.GetStringValue() == ResourceStrings2.GetString(-923465388))
                    this.SetLocked(true);
            }
        }

        #endregion Properties
    }
