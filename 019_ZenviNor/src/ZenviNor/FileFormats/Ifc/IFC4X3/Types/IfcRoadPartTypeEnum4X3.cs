using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRoadPartTypeEnum4X3
    {
        BICYCLECROSSING,
        BUS_STOP,
        CARRIAGEWAY,
        CENTRALISLAND,
        CENTRALRESERVE,
        HARDSHOULDER,
        INTERSECTION,
        LAYBY,
        PARKINGBAY,
        PASSINGBAY,
        PEDESTRIAN_CROSSING,
        RAILWAYCROSSING,
        REFUGEISLAND,
        ROADSEGMENT,
        ROADSIDE,
        ROADSIDEPART,
        ROADWAYPLATEAU,
        ROUNDABOUT,
        SHOULDER,
        SIDEWALK,
        SOFTSHOULDER,
        TOLLPLAZA,
        TRAFFICISLAND,
        TRAFFICLANE,
        USERDEFINED,
        NOTDEFINED
    }
}
