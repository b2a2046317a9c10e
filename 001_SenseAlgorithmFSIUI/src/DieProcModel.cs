using System;
using System.Collections.Generic;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Die
    /// </summary>
    public class DieProcModel : IDisposable
    {
        /// <summary>
        /// Width
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Height
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Procs
        /// </summary>
        public List<SiteProcModel> SiteProcs { get; set; }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Dispose may run more than once; once SiteProcs is null, later calls do nothing.
            if (SiteProcs != null)
            {
                foreach (var item in SiteProcs)
                {
                    // Null entries in the list are skipped rather than throwing.
                    item?.Dispose();
                }
                // Clearing empties the list itself, so any other holder of the same list also sees
                // no sites, not sites that were already disposed.
                SiteProcs.Clear();
                SiteProcs = null;
            }
        }
        /// <summary>
        /// MES 上料的Die ID
        /// </summary>
        public string MaterialID { get; set; } = "";
    }
}
