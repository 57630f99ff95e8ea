namespace GrassTrack
{
    #region Settings enums

    enum UnitsType
    {
        kg_ha = 0,
        lb_ac
    }

    enum ChartType
    {
        MassPerArea = 0,
        Mass
    }

    enum ChartOrderingType
    {
        GrassValue = 0,
        PaddockNumber
    }

    enum SerialConnectionType
    {
        Automatic,
        Manual
    }

    enum SerialConnectionStatus
    {
        Connected,
        Disconnected
    }

    enum GrassMasterVersion
    {
        PRO = 0,
        TWO,
        ONE
    }

    enum GrassTrackLanguage
    {
        English
    }

    #endregion

    /// <summary>
    /// The grass type codes the GrassMaster PRO stores, 0 to 10. Codes 1 to 10 are named as the upload list names them.
    /// </summary>
    enum GrassType
    {
        None = 0,
        RyeClover = 1,
        Ryegrass = 2,
        Chicory = 3,
        Plantain = 4,
        Lucerne = 5,
        Kikuyu = 6,
        Cocksfoot = 7,
        TallFescue = 8,
        Bluegrass = 9,
        Timothy = 10
    }
}
