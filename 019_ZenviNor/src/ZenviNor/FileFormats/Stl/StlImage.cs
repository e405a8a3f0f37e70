/*
 * Represents an STL model as a list of integer stream positions that an interpreter resolves into
 * triangular facets when needed. SetEntityPositions must run before Entities or GetEntityCount are
 * used; it stores the positions and recomputes the bounding box and the downscale count.
 * TryRemoveEntity drops one position and recomputes the same values. Entities resolves each stored
 * position and divides vertex coordinates by the zoom coefficient once per counted step. One lock
 * guards the position list across all of these members.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;
using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Stl
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StlImage : Image, IHasEntities<TriangularFacet>
    {
        private readonly object m_lock = new object();

        private readonly IStlInterpreterStrategy m_interpreter;

        /// <summary>
        /// Factor used both to count downscale steps in UpdateDimensions and to divide vertex
        /// coordinates in Entities.
        /// </summary>
        private readonly float m_zoomCoefficient = 10;

        private int m_width;

        private int m_height;

        private int m_depth;

        /// <summary>
        /// Number of times the larger of the X and Y extents had to be divided by the zoom
        /// coefficient to reach at most 1,000,000.
        /// </summary>
        private float m_ratio;

        private Point3D m_minPoint = Point3D.Zero;

        private Point3D m_maxPoint = Point3D.Zero;

        /// <summary>
        /// Stream positions of the facets that belong to this image; each is passed to the
        /// interpreter's TryGetByPointer.
        /// </summary>
        private List<int> m_pointersCollection;

        private string m_header;

        internal StlImage(IStlInterpreterStrategy interpreter)
        {
            m_interpreter = interpreter;
        }

        internal Point3D GetMinPoint()
        {
            return m_minPoint;
        }

        private void SetMinPoint(Point3D point)
        {
            m_minPoint = point;
        }

        internal Point3D GetMaxPoint()
        {
            return m_maxPoint;
        }

        private void SetMaxPoint(Point3D point)
        {
            m_maxPoint = point;
        }

        public string Header => m_header;

        internal void SetHeaderText(string header)
        {
            m_header = header;
        }

        public IEnumerable<TriangularFacet> Entities
        {
            get
            {
                // The lock is held for the whole enumeration, including across each yield, so
                // other locked members on other threads wait until enumeration ends.
                lock (m_lock)
                {
                    if (m_interpreter == null)
                    {
                        yield break;
                    }

                    // Iterating a copy keeps the loop valid if the list is changed during
                    // enumeration, for example by TryRemoveEntity on the same thread, since the
                    // lock is reentrant.
                    foreach (var pointer in new List<int>(m_pointersCollection))
                    {
                        // Positions the interpreter cannot resolve are skipped without error.
                        if (m_interpreter.TryGetByPointer(pointer, out var current))
                        {
                            foreach (var vertex in new List<VertexDataUnit>() { current.Vertex1, current.Vertex2, current.Vertex3 })
                            {
                                // With a ratio of 2, each coordinate is divided by 10 twice, so an
                                // X of 25,000,000 is returned as 250,000.
                                for (var i = 0; i < m_ratio; i++)
                                {
                                    vertex.SetX(vertex.X / m_zoomCoefficient);
                                    vertex.SetY(vertex.Y / m_zoomCoefficient);
                                    vertex.SetZ(vertex.Z / m_zoomCoefficient);
                                }
                            }
                            yield return current;
                        }
                    }
                }
            }
        }

        public override int Width => m_width;

        public override int Height => m_height;

        public override int Depth => m_depth;

        public override bool IsCached => false;

        internal override bool Is3D => true;

        internal void SetEntityPositions(List<int> pointers)
        {
            // Replacing the list and recomputing dimensions under one lock keeps the bounding box
            // consistent with the positions.
            lock (m_lock)
            {
                m_pointersCollection = pointers;
                UpdateDimensions();
                unitType = UnitType.Unitless;
            }
        }

        internal int GetEntityCount()
        {
            lock (m_lock)
            {
                return m_pointersCollection.Count;
            }
        }

        public override void CacheData()
        {
            throw new NotSupportedException();
        }

        public void TryRemoveEntity(TriangularFacet entityToRemove)
        {
            lock (m_lock)
            {
                // The facet is matched by its stream position, so removing a facet whose position
                // is not stored changes nothing except recomputing dimensions.
                m_pointersCollection.Remove(entityToRemove.PositionInImageStream);
                UpdateDimensions();
            }
        }

        protected override void SaveData(System.IO.Stream stream)
        {
            throw new NotSupportedException();
        }

        protected override void ReleaseContents()
        {
            lock (m_lock)
            {
                // The base release runs first, then the positions are cleared and the interpreter
                // is disposed when it is a DisposableObject.
                base.ReleaseContents();
                m_pointersCollection.Clear();
                if (m_interpreter is DisposableObject disposableInterpreter)
                {
                    disposableInterpreter.Dispose();
                }
            }
        }

        private void UpdateDimensions()
        {
            if (m_interpreter is null)
                return;

            // Starting at the extreme values lets the first resolved vertex set both corners.
            var currentMinPoint = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
            var currentMaxPoint = new Point3D(double.MinValue, double.MinValue, double.MinValue);

            if (m_pointersCollection.Count > 0)
            {
                foreach (var pointer in m_pointersCollection)
                {
                    if (!m_interpreter.TryGetByPointer(pointer, out var facet))
                    {
                        continue;
                    }

                    foreach (var vertex in new List<VertexDataUnit>() { facet.Vertex1, facet.Vertex2, facet.Vertex3 })
                    {
                        currentMinPoint.X = Math.Min(currentMinPoint.X, vertex.X);
                        currentMinPoint.Y = Math.Min(currentMinPoint.Y, vertex.Y);
                        currentMinPoint.Z = Math.Min(currentMinPoint.Z, vertex.Z);

                        currentMaxPoint.X = Math.Max(currentMaxPoint.X, vertex.X);
                        currentMaxPoint.Y = Math.Max(currentMaxPoint.Y, vertex.Y);
                        currentMaxPoint.Z = Math.Max(currentMaxPoint.Z, vertex.Z);
                    }
                }
            }
            else
            {
                // With no positions, the box collapses to the origin, giving zero width, height,
                // depth and ratio.
                currentMinPoint = new Point3D(0, 0, 0);
                currentMaxPoint = new Point3D(0, 0, 0);
            }

            // Extents are truncated to whole numbers and are not downscaled by the ratio.
            m_width = (int)(currentMaxPoint.X - currentMinPoint.X);
            m_height = (int)(currentMaxPoint.Y - currentMinPoint.Y);
            m_depth = (int)(currentMaxPoint.Z - currentMinPoint.Z);

            SetMinPoint(currentMinPoint);
            SetMaxPoint(currentMaxPoint);

            // Only X and Y extents take part; depth does not affect the ratio.
            var maxLenth = Math.Max(currentMaxPoint.X - currentMinPoint.X, currentMaxPoint.Y - currentMinPoint.Y);
            var edgeValue = 1000000;

            m_ratio = 0;
            // Example: an extent of 25,000,000 becomes 2,500,000 and then 250,000, leaving the
            // ratio at 2.
            while (maxLenth > edgeValue)
            {
                maxLenth = maxLenth / m_zoomCoefficient;
                m_ratio++;
            }
        }
    }
}
