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
        /// LogDate is the key and defaults to the moment of construction, so two items built in the
        /// same clock tick collide unless one is given another LogDate.
        /// </summary>
        [Key]
        public DateTime LogDate { get; set; } = DateTime.Now;
    }

}
