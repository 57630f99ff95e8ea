namespace GrassTrack.Paddock_Classes
{
    /// <summary>
    /// One record of a GrassMaster 2 download. DMT is held in kg/ha.
    /// </summary>
    class Paddock_GM_2 : Paddock_Base
    {
        public float DMT;
        public int CMR;
        public float Equation;
        public float Offset;
    }

    /// <summary>
    /// One record of a GrassMaster 1 download. DMT is held in kg/ha.
    /// </summary>
    class Paddock_GM_1 : Paddock_Base
    {
        public float DMT;
        public int CMR;
        public float Equation;
        public float Offset;
    }
}
