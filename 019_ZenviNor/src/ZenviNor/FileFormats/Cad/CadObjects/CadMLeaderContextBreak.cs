/*
 * Holds a start and an end 3D point, both created in the constructor so neither starts out null.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadMLeaderContextBreak
    {
        public CadMLeaderContextBreak()
        {
            StartPoint = new Cad3DPoint();
            EndPoint = new Cad3DPoint();
        }

        /// <summary>
        /// Both setters are public, so either point can later be replaced, including with null.
        /// </summary>
        public Cad3DPoint StartPoint { get; set; }
        public Cad3DPoint EndPoint { get; set; }
    }
}
