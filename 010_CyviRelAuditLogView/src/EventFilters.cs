using System;

namespace CyviRel.ComplianceKit.LogExporter.Common
{
    /// <summary>
    /// The filters of an event list query. They travel as JSON between the host, the log window and the server's
    /// GetList method; a filter left null does not limit the list.
    /// </summary>
    public class EventFilters
    {
        /// <summary>
        /// The IDs and times the events must lie in (bounds included).
        /// </summary>
        public IDWithTimes Range { get; set; }

        /// <summary>
        /// The object the events must concern.
        /// </summary>
        public ObjFilter Object { get; set; }
    }

    /// <summary>
    /// A range of event IDs and event times.
    /// </summary>
    public class IDWithTimes
    {
        public IDWithTimes(long minID, long maxID, DateTime minTime, DateTime maxTime)
        {
            MinID = minID;
            MaxID = maxID;
            MinTime = minTime;
            MaxTime = maxTime;
        }

        public long MinID { get; set; }

        public long MaxID { get; set; }

        public DateTime MinTime { get; set; }

        public DateTime MaxTime { get; set; }
    }

    /// <summary>
    /// An object filter in the form the events show it, (objtypeid-objid), with the object's title if it was given.
    /// An object ID of -1 stands for every object of the type.
    /// </summary>
    public class ObjFilter
    {
        public ObjFilter(long objTypeID, long objID, string title)
        {
            ObjTypeID = objTypeID;
            ObjID = objID;
            Title = title;
        }

        public long ObjTypeID { get; set; }

        public long ObjID { get; set; }

        public string Title { get; set; }
    }
}
