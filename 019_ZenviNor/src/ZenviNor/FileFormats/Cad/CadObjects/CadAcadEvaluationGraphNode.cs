/*
 * Holds one evaluation graph node as a mutable object with no logic of its own: three int
 * properties, a string handle and a fixed four-element int array, each setter storing its value
 * unchanged, and the class is hidden from COM.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// AcadEvaluationGraphNode value object
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcadEvaluationGraphNode
    {
        private int id;
        private int edgeFlags;
        private int nextId;
        /// <summary>
        /// Stays null until EvaluationExprHandle is set, and the setter accepts null or empty
        /// strings without checks.
        /// </summary>
        private string evaluationExprHandle;
        /// <summary>
        /// Always four elements, all zero at start; the Node getter exposes this same array, so
        /// callers change its contents in place but cannot swap or resize it.
        /// </summary>
        private readonly int[] node = new int[4];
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
        /// EdgeFlags
        /// </summary>
        public int EdgeFlags
        {
            get
            {
                return edgeFlags;
            }
            set
            {
                edgeFlags = value;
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
        /// EvaluationExprHandle
        /// </summary>
        public string EvaluationExprHandle
        {
            get
            {
                return evaluationExprHandle;
            }
            set
            {
                evaluationExprHandle = value;
            }
        }

        /// <summary>
        /// Node[]
        /// </summary>
        public int[] Node
        {
            get
            {
                return node;
            }
        }
    }
}
