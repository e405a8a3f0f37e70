/*
 * Stores rendering data for reuse and rebuilds it on request, with one lock on syncRoot around
 * every lookup and change. Each insert overload turns its value into a GarmenixCacheInfo through
 * GarmenixCacheFactory and adds it only when the key is absent, so the first value stored under a
 * key stays until remove or Clear. Each get overload looks the key up and asks the factory to
 * rebuild the value, in some cases applying matrices, colour, viewport or rasterization settings.
 * Entries keyed by a long go to FNodesByEntity, matrices keyed by string arrays go to FMatrices,
 * NURBS curve data goes to the factory itself, and every other kind shares
 * FNodesMatrixEntitiesDict. Dispose clears the dictionaries and then disposes the factory.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.ImageOptions;
using ZenviNor.Extensions;

namespace ZenviNor.Exporters.CadGarmenixEntitiesExporter.Helper
{
    /// <summary>
    /// A small cache for nodes
    /// </summary>
    [ComVisible(false)]
    public class GarmenixNodeCache : IDisposable
    {
        /// <summary>
        /// The single lock object that serialises access to all three dictionaries and to the
        /// factory.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// One key space shared by every string-keyed overload, whatever kind of value it holds. An
        /// entity, polylines, a float, a matrix, a graphics state or a float array stored under a
        /// key blocks inserting any other kind under that key. A get of the wrong kind hands the
        /// factory the result of an `as` cast, which is null when the stored type does not match.
        /// </summary>
        private Dictionary<string, GarmenixCacheInfo> FNodesMatrixEntitiesDict;
        /// <summary>
        /// Polylines keyed by a long value; only insert(long, ...) and get(long, ...) use it.
        /// </summary>
        private Dictionary<long, GarmenixCacheInfo> FNodesByEntity;
        private bool disposed;
        /// <summary>
        /// Matrices keyed by string arrays, kept apart from matrices stored under a single string.
        /// </summary>
        private DictionaryWithArrayKey<string, Matrix4D> FMatrices;
        /// <summary>
        /// Builds the stored cache entries and unpacks them again; it also holds the curve data
        /// itself rather than in a dictionary here.
        /// </summary>
        private GarmenixCacheFactory FCacheFactory;

        internal GarmenixNodeCache()
        {
            // All stores are created empty here, so the null checks in the members pass from
            // construction on.
            FNodesByEntity = new Dictionary<long, GarmenixCacheInfo>();
            FMatrices = new DictionaryWithArrayKey<string, Matrix4D>();
            FNodesMatrixEntitiesDict = new Dictionary<string, GarmenixCacheInfo>();
            FCacheFactory = new GarmenixCacheFactory();
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            // Passes true so that the managed resources, the dictionaries and the factory, are
            // released.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empties the three dictionaries but leaves the curve data held by the factory untouched.
        /// </summary>
        internal void Clear()
        {
            lock (syncRoot)
            {
                if (FNodesMatrixEntitiesDict != null)
                    FNodesMatrixEntitiesDict.Clear();
                if (FNodesByEntity != null)
                    FNodesByEntity.Clear();
                if (FMatrices != null)
                    FMatrices.Clear();
            }
        }

        /// <summary>
        /// Looks only in the main string dictionary, so keys stored through the long, string-array
        /// or double-array overloads are never reported; a null or empty key gives false.
        /// </summary>
        internal bool contains(string key)
        {
            if (string.IsNullOrEmpty(key))
                return false;
            var result = false;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = true;
                }

            return result;
        }

        /// <summary>
        /// Uses the entity's UniqueKey as the lookup key, with no null or empty check as the string
        /// overload has.
        /// </summary>
        internal bool contains(CadEntityBase entity)
        {
            var result = false;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(entity.UniqueKey, out obj))
                        result = true;
                }

            return result;
        }

        /// <summary>
        /// Unpacks the stored entry as a GarmenixCacheEntity; a missing key gives null.
        /// </summary>
        internal CadEntityBase get(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            CadEntityBase result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = FCacheFactory.GetCadEntity(obj as GarmenixCacheEntity);
                }

            return result;
        }

        /// <summary>
        /// Passes the stored entry uncast, together with the insert and total matrices, colour,
        /// viewport and clipping polygon, so the factory builds a placed copy; two of the factory's
        /// arguments are always passed as null from here.
        /// </summary>
        internal CadEntityBase get(string key,
            Matrix4D matrixInsert,
            Matrix4D matrixTotal,
            GarmenixColor color,
            Viewport viewport, List<PointD> clippingPolygon)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            CadEntityBase result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = FCacheFactory.GetCadEntity(obj,
                            matrixInsert, matrixTotal, null, null, color, viewport, clippingPolygon);
                }

            return result;
        }

        /// <summary>
        /// Removes only from the main string dictionary; removing a key that is absent does
        /// nothing.
        /// </summary>
        internal void remove(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                    FNodesMatrixEntitiesDict.Remove(key);
        }

        /// <summary>
        /// First write wins: if the key already exists the new entity is dropped and the old entry
        /// stays, so replacing a value requires remove first. A null entity or an empty key is
        /// ignored.
        /// </summary>
        internal void insert(string key, CadEntityBase entity)
        {
            if (entity == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixCacheEntity(entity));
                    }
                }
        }

        /// <summary>
        /// Same first-write-wins rule as insert, but the factory builds a clipping entry from the
        /// entity.
        /// </summary>
        internal void insertClipping(string key, CadEntityBase entity)
        {
            if (entity == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        var pair = FCacheFactory.GetGarmenixClippingCadEntity(entity);

                        FNodesMatrixEntitiesDict.Add(key,
                            pair);
                    }
                }
        }

        /// <summary>
        /// Stores a dictionary of polyline groups under a string key; read back through
        /// getPolylinesDictionary.
        /// </summary>
        internal void insert(string key, Dictionary<int, List<List<PointD>>> polylines)
        {
            if (polylines == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixPolylinesCacheEntity(polylines));
                    }
                }
        }

        internal Dictionary<int, List<List<PointD>>> getPolylinesDictionary(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            Dictionary<int, List<List<PointD>>> result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        result = FCacheFactory.GetGarmenixPolylinesDictionary(obj as GarmenixCachePolylinesDictionary);
                    }
                }

            return result;
        }

        /// <summary>
        /// Curve data goes straight into the factory's cache keyed by the double array, with no
        /// presence check here; how duplicates are handled is left to SetCache.
        /// </summary>
        internal void insert(double[] key, GarmenixIgesCurveNurbsData curveData)
        {
            if (curveData == null || key == null)
                return;
            lock (syncRoot)
                if (FCacheFactory != null)
                {
                    FCacheFactory.SetCache(key, curveData);
                }
        }

        /// <summary>
        /// Unlike the other inserts there is no presence check, so a repeated key is handled by
        /// DictionaryWithArrayKey.Add.
        /// </summary>
        internal void insert(string[] key, Matrix4D matrix)
        {
            if (matrix == null || key == null)
                return;
            lock (syncRoot)
                if (FMatrices != null)
                {
                    FMatrices.Add(key, matrix);
                }
        }

        /// <summary>
        /// Returns null for a null key; otherwise gives whatever the factory holds for these curve
        /// keys.
        /// </summary>
        internal GarmenixIgesCurveNurbsData getCurveData(double[] curveKeys)
        {
            if (curveKeys == null)
                return null;
            lock (syncRoot)
            {
                if (FCacheFactory != null)
                {
                    return FCacheFactory.getCurveData(curveKeys);
                }
            }

            return null;
        }

        /// <summary>
        /// A key that is not present yields the default value from GetValueOrDefault.
        /// </summary>
        internal Matrix4D get(string[] key)
        {
            if (key == null)
                return null;
            lock (syncRoot)
            {
                if (FMatrices != null)
                {
                    return FMatrices.GetValueOrDefault(key);
                }
            }

            return null;
        }

        /// <summary>
        /// A long key needs no validation, so only null polylines are ignored; a key already
        /// present keeps its first polylines.
        /// </summary>
        internal void insert(long key, List<List<PointD>> polylines)
        {
            if (polylines == null)
                return;
            lock (syncRoot)
                if (FNodesByEntity != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesByEntity.TryGetValue(key, out obj))
                    {
                        FNodesByEntity.Add(key,
                            FCacheFactory.GetGarmenixCachePolylines(polylines));
                    }
                }
        }

        /// <summary>
        /// Builds the entry with the same factory method as the long overload, but stores it in the
        /// shared string key space, where getPolylines reads it back.
        /// </summary>
        internal void insert(string key, List<List<PointD>> polylines)
        {
            if (polylines == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixCachePolylines(polylines));
                    }
                }
        }

        /// <summary>
        /// Rebuilds the polylines stored under a long key, letting the factory apply the transform
        /// and translate flags, the insert matrix, the pixelization rate and the rasterization
        /// flag; a missing key gives null.
        /// </summary>
        internal List<List<PointD>> get(long key, bool transformValue, bool translate, Matrix4D matrixInsert,
            float pixelizationRate, bool needRasterizeEntity)
        {
            List<List<PointD>> result = null;
            lock (syncRoot)
                if (FNodesByEntity != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesByEntity.TryGetValue(key, out obj))
                    {
                        result = FCacheFactory.GetGarmenixPolylines(obj as GarmenixCachePolylines,
                            transformValue, translate, matrixInsert, pixelizationRate, needRasterizeEntity);
                    }
                }

            return result;
        }

        /// <summary>
        /// Returns the string-keyed polylines through the factory without any transform arguments.
        /// </summary>
        internal List<List<PointD>> getPolylines(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            List<List<PointD>> result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        result = FCacheFactory.GetGarmenixPolylines(obj as GarmenixCachePolylines);
                    }
                }

            return result;
        }

        /// <summary>
        /// Stores a point list; get(string, Matrix4D, bool, RasterizationQualityValue) reads it
        /// back as GarmenixCachePoints.
        /// </summary>
        internal void insert(string key, List<PointD> pointDs)
        {
            if (pointDs == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixCacheEntity(pointDs));
                    }
                }
        }

        /// <summary>
        /// Rebuilds the stored points with the given matrix, fill mode and rasterization quality;
        /// an empty or missing key gives null.
        /// </summary>
        internal List<PointD> get(string key, Matrix4D matrix, bool isSimpleFill, RasterizationQualityValue rasterizationQuality)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            List<PointD> result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        result = FCacheFactory.GetGarmenixCachePointDs(obj as GarmenixCachePoints, matrix, isSimpleFill, rasterizationQuality);
                    }
                }

            return result;
        }

        /// <summary>
        /// NaN is refused because getFloat uses NaN to mean "not found", so a stored NaN could not
        /// be told apart from a miss.
        /// </summary>
        internal void insert(string key, float fdata)
        {
            if (float.IsNaN(fdata) || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixFloatCacheEntity(fdata));
                    }
                }
        }

        /// <summary>
        /// Returns NaN both for an empty key and for a missing key.
        /// </summary>
        internal float getFloat(string key)
        {
            if (string.IsNullOrEmpty(key))
                return float.NaN;

            var result = float.NaN;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = FCacheFactory.GetFloatValue(obj as GarmenixCacheEntity);
                }

            return result;
        }

        /// <summary>
        /// Matrices under a single string share the main dictionary; string-array keys use
        /// FMatrices instead.
        /// </summary>
        internal void insert(string key, Matrix4D matrix)
        {
            if (matrix == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixCacheEntity(matrix));
                    }
                }
        }

        /// <summary>
        /// Unpacks the entry as a GarmenixCacheEntity through the factory; a miss gives null.
        /// </summary>
        internal Matrix4D getMatrix(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            Matrix4D result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = FCacheFactory.GetMatrix(obj as GarmenixCacheEntity);
                }

            return result;
        }

        /// <summary>
        /// Stores a graphics state with the same first-write-wins rule; a null state or an empty
        /// key is ignored.
        /// </summary>
        internal void insert(string key, GarmenixOpenGraphicsState gstate)
        {
            if (gstate == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                              FCacheFactory.GetGarmenixCacheEntity(gstate));
                    }
                }
        }

        /// <summary>
        /// Unpacks the entry as a GarmenixCacheGraphicsState; a missing key gives null.
        /// </summary>
        internal GarmenixOpenGraphicsState getGState(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            GarmenixOpenGraphicsState result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = FCacheFactory.GetGState(obj as GarmenixCacheGraphicsState);
                }

            return result;
        }

        /// <summary>
        /// A null array is ignored, while an empty array is stored like any other.
        /// </summary>
        internal void insert(string key, float[] values)
        {
            if (values == null || string.IsNullOrEmpty(key))
                return;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (!FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                    {
                        FNodesMatrixEntitiesDict.Add(key,
                            FCacheFactory.GetGarmenixFloatArrayCacheEntity(values));
                    }
                }
        }

        /// <summary>
        /// Unpacks the entry as a GarmenixCacheFloatArray; a missing key gives null.
        /// </summary>
        internal float[] getFloatArray(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            float[] result = null;
            lock (syncRoot)
                if (FNodesMatrixEntitiesDict != null)
                {
                    GarmenixCacheInfo obj;
                    if (FNodesMatrixEntitiesDict.TryGetValue(key, out obj))
                        result = FCacheFactory.GetFloatArray(obj as GarmenixCacheFloatArray);
                }

            return result;
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes every call after the first a no-op.
            if (disposed)
                return;
            if (disposing)
            {
                // Clear takes the lock itself, so it runs before the lock is taken again for the
                // factory.
                Clear();
                lock (syncRoot)
                {
                    FCacheFactory.Dispose();
                }
            }

            disposed = true;
        }
    }
}
