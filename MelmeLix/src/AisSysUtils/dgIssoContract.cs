/*
 * Holds a contract's date range and whether it covers every ISSO or only the listed ids.
 */
using System;

namespace AisSysUtils
{
    public class dgIssoContract
    {
        public DateTime dateStart { get; set; }
        public DateTime dateEnd { get; set; }
        public bool allIsso { get; set; }
        public int[] issoList { get; set; }

        /// <summary>
        /// Both ends are inclusive, so a contract ending today is active.
        /// </summary>
        internal bool Active => this.dateStart <= DateTime.Today && this.dateEnd >= DateTime.Today;
    }
}
