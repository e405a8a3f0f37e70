/*
 * Turns a longitude and latitude in degrees into a unit direction vector on a sphere and hands out
 * that same vector for any number of points. The constructor computes the vector once, and the
 * other methods copy or share it.
 */
using System;

    internal sealed class GeoVector : RgbColorSource
    {
        private float _longitude;
        private float _latitude;
        private float _x;
        private float _y;
        private float _z;

        /// <summary>
        /// The factor is π/180, which converts degrees to radians. The vector is x =
        /// cos(lon)·cos(lat), y = sin(lon)·cos(lat), z = sin(lat); for example, longitude 90 and
        /// latitude 0 give about (0, 1, 0).
        /// </summary>
        public GeoVector(float longitude, float latitude, Color2 color) : base(color)
        {
            _longitude = longitude;
            _latitude = latitude;
            _x = (float)Math.Cos(0.017453292519943295 * longitude) * (float)Math.Cos(0.017453292519943295 * latitude);
            _y = (float)Math.Sin(0.017453292519943295 * longitude) * (float)Math.Cos(0.017453292519943295 * latitude);
            _z = (float)Math.Sin(0.017453292519943295 * latitude);
        }

        public override bool IsClosed()
        {
            return true;
        }

        public float GetLongitude()
        {
            return _longitude;
        }

        public float GetLatitude()
        {
            return _latitude;
        }

        /// <summary>
        /// Writes the stored vector into result[0] to result[2], so result needs at least three
        /// elements.
        /// </summary>
        public void CopyUnitVector(float x, float y, float z, float[] result)
        {
            result[0] = _x;
            result[1] = _y;
            result[2] = _z;
        }

        /// <summary>
        /// With result null, allocates count rows that all reference one shared three-element
        /// array, so changing one row changes them all. Otherwise it overwrites the first three
        /// elements of each of the first count rows in place, and result must have at least count
        /// rows of length three or more.
        /// </summary>
        public override float[][] FillVectors(float x, float y, float z, int count, float[][] points, float[][] result)
        {
            float[][] vectors = result;
            if (vectors == null)
            {
                vectors = new float[count][];
                float[] vector = new float[3];
                vector[0] = _x;
                vector[1] = _y;
                vector[2] = _z;
                for (int i = 0; i < count; i++)
                {
                    vectors[i] = vector;
                }
            }
            else
            {
                float vx = _x;
                float vy = _y;
                float vz = _z;
                for (int i = 0; i < count; i++)
                {
                    vectors[i][0] = vx;
                    vectors[i][1] = vy;
                    vectors[i][2] = vz;
                }
            }

            return vectors;
        }
    }
