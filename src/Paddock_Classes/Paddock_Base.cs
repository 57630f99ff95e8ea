using System;

namespace GrassTrack.Paddock_Classes
{
    /// <summary>
    /// What every paddock reading shares, whichever GrassMaster it came from.
    /// </summary>
    class Paddock_Base
    {
        public int PaddockNumber;
        /// <summary>
        /// default(DateTime) when the paddock has not been measured.
        /// </summary>
        public DateTime EntryDateTime;
        public DateTime DownloadDateTime;
        public GrassMasterVersion GrassMasterVersion;
    }

    enum Measurement_Units
    {
        Metric,
        Imperial
    }

    /// <summary>
    /// The GrassMaster PRO's calibration equation for a paddock.
    /// </summary>
    class Equation
    {
        public float Slope;
        public float Intercept;
        public Measurement_Units Units;
    }
}
