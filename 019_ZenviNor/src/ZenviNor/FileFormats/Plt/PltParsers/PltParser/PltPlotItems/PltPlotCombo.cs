/*
 * Groups plot objects into one compound item. Its Start is the first child's start, its End is the
 * last child's end, and its box is the union of the children's boxes. It is built from a single
 * non-null object or from the items collected in the scale settings, and AddObject appends later
 * children. Each constructor and each AddObject call reruns ComputeSizes over the current list.
 */
using System;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotCombo : PltPlotObject
    {
        private readonly List<PltPlotObject> m_plotObjects;
        private Offset2D m_minimum;
        private Offset2D m_maximum;

        internal PltPlotCombo(PltPlotProperties parameters, PltPlotObject firstObject) : base(parameters)
        {
            if (firstObject == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923451843));
            }

            // Starting with one element keeps Start and End, which index the list directly, from
            // failing on an empty list.
            this.m_plotObjects = new List<PltPlotObject>
            {
                firstObject
            };
            this.ComputeSizes();
        }

        /// <summary>
        /// This overload fills the list with the collected scale-settings items and computes their
        /// bounds.
        /// </summary>
        internal PltPlotCombo(PltPlotProperties parameters) : base(parameters)
        {
            if (this.GetProperties().GetScaleSettings().GetCount() <= 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923451902), ResourceStrings2.GetString(-923451881));
            }

            // Copies the collected items into a new list, so later additions here do not touch the
            // scale settings' collection.
            this.m_plotObjects = new List<PltPlotObject>(this.GetProperties().GetScaleSettings().GetItems());
            this.ComputeSizes();
        }

        internal override Offset2D Start()
        {
            return this.m_plotObjects[0].Start();
        }

        internal override Offset2D End()
        {
            List<PltPlotObject> plotObjects = this.m_plotObjects;
            return plotObjects[this.m_plotObjects.Count - 1].End();
        }

        internal override Offset2D Min()
        {
            return this.m_minimum;
        }

        internal override Offset2D Max()
        {
            return this.m_maximum;
        }

        internal int GetChildCount()
        {
            return this.m_plotObjects.Count;
        }

        /// <summary>
        /// Returns a fresh array copy, so callers cannot change the internal list through it.
        /// </summary>
        public IEnumerable<PltPlotObject> PlotObjects => this.m_plotObjects.ToArray();

        internal void AddObject(PltPlotObject plotObject)
        {
            this.m_plotObjects.Add(plotObject);
            this.ComputeSizes();
        }

        /// <summary>
        /// The first element seeds the box and must exist and be non-null, or an exception is
        /// thrown; later null children are skipped. For example, boxes (0,0)-(2,2) and (1,-1)-(5,1)
        /// combine to (0,-1)-(5,2).
        /// </summary>
        private void ComputeSizes()
        {
            IEnumerator<PltPlotObject> enumerator = this.PlotObjects.GetEnumerator();
            if (!enumerator.MoveNext() || enumerator.Current == null)
            {
                throw new Exception(ResourceStrings2.GetString(-923451401));
            }

            this.m_maximum = enumerator.Current.Max();
            this.m_minimum = enumerator.Current.Min();

            while (enumerator.MoveNext())
            {
                if (enumerator.Current == null)
                {
                    continue;
                }

                this.m_maximum = new Offset2D(Math.Max(this.m_maximum.GetX(), enumerator.Current.Max().GetX()), Math.Max(this.m_maximum.GetY(), enumerator.Current.Max().GetY()));
                this.m_minimum = new Offset2D(Math.Min(this.m_minimum.GetX(), enumerator.Current.Min().GetX()), Math.Min(this.m_minimum.GetY(), enumerator.Current.Min().GetY()));
            }
        }
    }
}
