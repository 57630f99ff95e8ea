/*
 * Attaches a paddock record to a chart data point and builds two kinds of display text from it:
 * hover text and a label for the zoomed-in single-bar view. Both methods branch on the exact
 * runtime type of the stored paddock. The hover text also depends on the Units and ChartType
 * settings. When a surplus is asked for, the point is passed to FeedWedge.GetDistanceToDataPoint.
 * That result therefore reflects the line from the most recent FeedWedge.SetFeedWedge call and the
 * X and Y values the caller gave this point, since the constructor sets neither.
 */
using System.Windows.Forms.DataVisualization.Charting;
using GrassTrack.Paddock_Classes;
using GrassTrack.Forms;
using GrassTrack;
using GrassTrack.Properties;

namespace GrassTrack.Chart_Classes
{
    /// <summary>
    /// Provides an extension to the System.Windows.Forms.DataVisualization.Charting.DataPoint class that allows for a Paddock_Base class object to be embedded
    /// </summary>
    class DataPointGT : DataPoint
    {
        /// <summary>
        /// Set only in the constructor and never replaced here, so a point stays bound to one
        /// paddock for its whole life.
        /// </summary>
        private Paddock_Base paddockData;
        /// <summary>
        /// Returns a Paddock_Base class that this DataPoint is representing a Paddock for
        /// </summary>
        public Paddock_Base PaddockData
        {
            get
            {
                return paddockData;
            }
        }
        /// <summary>
        /// Instantiates a DataPointGT and binds a Paddock_Base class to DataPointGT.PaddockData
        /// </summary>
        /// <param name="PaddockData">The paddock that this DataPoint represents</param>
        public DataPointGT(ref Paddock_Base PaddockData)
        {
            // Only the reference is stored, so this point and the caller share one paddock object,
            // and later changes to that object show up in later text.
            this.paddockData = PaddockData;
        }
        /// <summary>
        /// Returns formatted string that can be used in tooltips that corresponds to the paddock that the DataPointGT is representing
        /// </summary>
        /// <param name="returnSurplus">Set to true to output the Feedwedge surplus in the string</param>
        /// <returns>Returns a tool tip string</returns>
        public string GetToolTipString(bool returnSurplus)
        {
            string returnString;
            
                    string paddockNumberString;
                    string dmtString;
                    string timeString;
                    string dateString;

            // An exact type match is used, so a subclass of any of the three paddock types matches
            // no branch and ends in the null return. If the paddock is null, GetType throws a
            // NullReferenceException here.
            if (this.paddockData.GetType() == typeof(Paddock_GM_PRO))
            {
                
                // Only this paddock type carries a name, so only its first line adds one.
                paddockNumberString = "Paddock #: " + this.paddockData.PaddockNumber + "\nName: " + ((Paddock_GM_PRO)this.paddockData).name;
                timeString = this.paddockData.EntryDateTime.ToShortTimeString();
                dateString = this.paddockData.EntryDateTime.ToShortDateString();
                // Units kg_ha is metric and any other value is imperial; ChartType MassPerArea shows
                // per-area cover and any other value shows total weight.
                if (Settings.Default.Units == UnitsType.kg_ha)
                {
                    if (Settings.Default.ChartType == ChartType.MassPerArea)
                    {
                        // This type stores the four unit and area combinations ready-made, so no
                        // conversion is done in this branch.
                        dmtString = ((Paddock_GM_PRO)this.paddockData).averageGrass_kg_per_ha.ToString();
                        returnString = paddockNumberString + "\nAverage dry matter (kg/ha): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                        if (returnSurplus)
                        {
                            // The surplus is the point's plotted Y value minus the wedge value at
                            // its X. Example: SetFeedWedge(3000, 1500, 0, 10) gives a gradient of
                            // -150 and an intercept of 3000, so a point at X 4 and Y 2600 sits
                            // 2600 - 2400 = 200 above the line. It is negative below the line.
                            returnString += "\nSurplus (kg/ha): " + FeedWedge.GetDistanceToDataPoint(this);
                        }
                    }
                    else
                    {
                        dmtString = ((Paddock_GM_PRO)this.paddockData).averageGrass_kg.ToString();
                        returnString = paddockNumberString + "\nAverage dry matter (kg): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                        if (returnSurplus)
                        {
                            returnString += "\nSurplus (kg): " + FeedWedge.GetDistanceToDataPoint(this);
                        }
                    }

                }
                else
                {
                    if (Settings.Default.ChartType == ChartType.MassPerArea)
                    {
                        dmtString = ((Paddock_GM_PRO)this.paddockData).averageGrass_lb_per_ac.ToString();
                        returnString = paddockNumberString + "\nAverage dry matter (lb/ac): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                        if (returnSurplus)
                        {
                            returnString += "\nSurplus (lb/ac): " + FeedWedge.GetDistanceToDataPoint(this);
                        }
                    }
                    else
                    {
                        dmtString = ((Paddock_GM_PRO)this.paddockData).averageGrass_lb.ToString();
                        returnString = paddockNumberString + "\nAverage dry matter (lb): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                        if (returnSurplus)
                        {
                            returnString += "\nSurplus (lb): " + FeedWedge.GetDistanceToDataPoint(this);
                        }
                    }
                }
            }
            else if (this.paddockData.GetType() == typeof(Paddock_GM_2))
            {
                // This type and the next have no name and a single DMT value, so the ChartType
                // setting is ignored and the label is always per area.
                paddockNumberString = "Paddock #: " + this.paddockData.PaddockNumber;
                timeString = this.paddockData.EntryDateTime.ToShortTimeString();
                dateString = this.paddockData.EntryDateTime.ToShortDateString();
                if (Settings.Default.Units == UnitsType.kg_ha)
                {
                    dmtString = ((Paddock_GM_2)this.paddockData).DMT.ToString();
                    returnString = paddockNumberString + "\nAverage dry matter (kg/ha): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                    if (returnSurplus)
                    {
                        returnString += "\nSurplus (kg/ha): " + FeedWedge.GetDistanceToDataPoint(this);
                    }
                }
                else
                {
                    // Only the displayed figure is converted to lb/ac. The surplus below still
                    // comes from the point's plotted Y value, whatever units it was plotted in.
                    float convertedDMT = GT_Manager.Convert_kgperha_To_lbperac(((Paddock_GM_2)this.paddockData).DMT);
                    dmtString = convertedDMT.ToString();
                    returnString = paddockNumberString + "\nAverage dry matter (lb/ac): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                    if (returnSurplus)
                    {
                        returnString += "\nSurplus (lb/ac): " + FeedWedge.GetDistanceToDataPoint(this);
                    }
                }
            }
            else if (this.paddockData.GetType() == typeof(Paddock_GM_1))
            {
                // This branch builds the same text as the one above, differing only in the type it
                // casts to.
                paddockNumberString = "Paddock #: " + this.paddockData.PaddockNumber;
                timeString = this.paddockData.EntryDateTime.ToShortTimeString();
                dateString = this.paddockData.EntryDateTime.ToShortDateString();
                if (Settings.Default.Units == UnitsType.kg_ha)
                {
                    dmtString = ((Paddock_GM_1)this.paddockData).DMT.ToString();
                    returnString = paddockNumberString + "\nAverage dry matter (kg/ha): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                    if (returnSurplus)
                    {
                        returnString += "\nSurplus (kg/ha): " + FeedWedge.GetDistanceToDataPoint(this);
                    }
                }
                else
                {
                    float convertedDMT = GT_Manager.Convert_kgperha_To_lbperac(((Paddock_GM_1)this.paddockData).DMT);
                    dmtString = convertedDMT.ToString();
                    returnString = paddockNumberString + "\nAverage dry matter (lb/ac): " + dmtString + "\nDate: " + timeString + "   " + dateString;
                    if (returnSurplus)
                    {
                        returnString += "\nSurplus (lb/ac): " + FeedWedge.GetDistanceToDataPoint(this);
                    }
                }
            }
            else
            {
                // An unmatched paddock type gives null rather than text, so callers must check the
                // result before showing it.
                return null;
            }

            return returnString;
        }

        /// <summary>
        /// Returns a string that can be used to display information about the DataPointGT when it is zoomed-in to single data bar
        /// </summary>
        /// <returns></returns>
        public string GetZoomModeLabelString()
        {
            // The empty default is what an unmatched type returns, unlike the null that
            // GetToolTipString returns in that case.
            string retString = "";
            if (this.paddockData.GetType() == typeof(Paddock_GM_PRO))
            {
                // The fixed "dd/MM/yyyy" pattern ignores the current culture, while the tooltip's
                // short date follows it, so the two can show the same day differently. Three
                // spaces separate the fields here; the other two types use four after the number.
                retString = "["+this.paddockData.PaddockNumber.ToString() + "]   " + ((Paddock_GM_PRO)this.paddockData).name + "   " + this.paddockData.EntryDateTime.ToString("dd/MM/yyyy");
            }
            else if (this.paddockData.GetType() == typeof(Paddock_GM_2))
            {
                retString = "[" + this.paddockData.PaddockNumber.ToString() + "]    " + this.paddockData.EntryDateTime.ToString("dd/MM/yyyy");
            }
            else if (this.paddockData.GetType() == typeof(Paddock_GM_1))
            {
                retString = "[" + this.paddockData.PaddockNumber.ToString() + "]    " + this.paddockData.EntryDateTime.ToString("dd/MM/yyyy");
            }
            return retString;
        }

    }
}
