/*
 * Extends the association action with a version number, a list of 3D points named workplanes and a
 * list of action references kept as strings.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadConsts;


namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class CadAcDbAssoc2dConstraintGroup : CadAcDbAssocAction
    {
        private int constraintGroupVersion;
        private List<Cad3DPoint> workplanes;
        private List<string> constraintGroupActions;
        /// <summary>
        /// The base constructor runs first and creates the inherited Dependencies and OwnedParams
        /// lists. This constructor then adds its own two empty lists, so all four are non-null on a
        /// new instance until a setter replaces one.
        /// </summary>
        public CadAcDbAssoc2dConstraintGroup()
            : base()
        {
            this.Workplanes = new List<Cad3DPoint>();
            this.ConstraintGroupActions = new List<string>();
        }

        public int ConstraintGroupVersion
        {
            get
            {
                return this.constraintGroupVersion;
            }
            set
            {
                constraintGroupVersion = value;
            }
        }
        public List<Cad3DPoint> Workplanes
        {
            get
            {
                return this.workplanes;
            }
            set
            {
                workplanes = value;
            }
        }
        public List<string> ConstraintGroupActions
        {
            get
            {
                return this.constraintGroupActions;
            }
            set
            {
                constraintGroupActions = value;
            }
        }
    }
}
