using System;
using System.ComponentModel.DataAnnotations;

namespace MelmeLix.Models
{
    /// <summary>
    /// One log entry: which module ran for which key and user, and when it finished.
    /// </summary>
    public class dgLogItem
    {
        public dgModuleID ModuleId { get; set; }
        public long KeyID { get; set; }
        public string UserID { get; set; }
        public string IssoList { get; set; }
        public DateTime FinishedDate { get; set; }

        /// <summary>
        /// LogDate is the key and defaults to the moment of construction; an item built in the same
        /// clock tick as the one before it gets the next tick, so the keys stay apart.
        /// </summary>
        [Key]
        public DateTime LogDate { get; set; } = NextLogDate();

        static readonly object sync = new object();
        static DateTime lastLogDate;

        static DateTime NextLogDate()
        {
            lock (sync)
            {
                var now = DateTime.Now;
                return lastLogDate = now > lastLogDate ? now : lastLogDate.AddTicks(1);
            }
        }
    }

}
