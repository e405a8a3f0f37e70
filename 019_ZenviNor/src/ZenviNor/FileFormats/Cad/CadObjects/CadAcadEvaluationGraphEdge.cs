/*
 * Holds one evaluation graph edge as a mutable object with no logic of its own: five int
 * properties, each setter storing its value unchanged with no range check, plus a fixed
 * five-element int array, and the class is hidden from COM.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// AcadEvaluationGraphEdge value object
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcadEvaluationGraphEdge
    {
        /// <summary>
        /// Each int field starts at 0 until its setter runs, so an unset value and an explicit 0
        /// look the same.
        /// </summary>
        private int id;
        private int nextId;
        private int edge1;
        private int edge2;
        private int edge3;
        /// <summary>
        /// Created once with five zero elements; readonly fixes only the reference, so callers fill
        /// or change its elements in place but can never resize or replace it.
        /// </summary>
        private readonly int[] outEdge = new int[5];
        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// NextId
        /// </summary>
        public int NextId
        {
            get
            {
                return nextId;
            }
            set
            {
                nextId = value;
            }
        }

        /// <summary>
        /// Edge1
        /// </summary>
        public int Edge1
        {
            get
            {
                return edge1;
            }
            set
            {
                edge1 = value;
            }
        }

        /// <summary>
        /// Edge2
        /// </summary>
        public int Edge2
        {
            get
            {
                return edge2;
            }
            set
            {
                edge2 = value;
            }
        }

        /// <summary>
        /// Edge3
        /// </summary>
        public int Edge3
        {
            get
            {
                return edge3;
            }
            set
            {
                edge3 = value;
            }
        }

        /// <summary>
        /// OutEdge[]
        /// </summary>
        public int[] OutEdge
        {
            get
            {
                // Returns this same array, not a copy, so writes through it change the edge
                // itself.
                return outEdge;
            }
        }
    }
}
