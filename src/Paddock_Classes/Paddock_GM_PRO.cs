namespace GrassTrack.Paddock_Classes
{
    /// <summary>
    /// One paddock of a GrassMaster PRO download. Area and cover are held in ha and kg/ha; the
    /// imperial and total figures follow from them.
    /// </summary>
    class Paddock_GM_PRO : Paddock_Base
    {
        public string name;
        public float area_ha;
        public int s_cmr;
        public int a_raw;
        public int sampleCount;
        public int g_cmr;
        public int grassType;
        public float dryMatter_percentage;
        public float temperature;
        public float averageGrass_kg_per_ha;
        public Equation equation;

        public float area_ac
        {
            get { return area_ha * 2.47105f; }
        }

        public float averageGrass_lb_per_ac
        {
            get { return GT_Manager.Convert_kgperha_To_lbperac(averageGrass_kg_per_ha); }
        }

        public float averageGrass_kg
        {
            get { return averageGrass_kg_per_ha * area_ha; }
        }

        public float averageGrass_lb
        {
            get { return averageGrass_lb_per_ac * area_ac; }
        }
    }
}
