/*
 * Data model of a permission given to an organization for a date range, with the structure ids and
 * modules it covers and a flag for all structures. Actual is computed from the dates rather than
 * stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MelmeLix.Models
{
    public class dgAccess
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();

        [Display(Name = "Название разрешения")]
        public string Name { get; set; }

        [Display(Name = "Организация")]
        public int OrganizationId { get; set; }

        [Display(Name = "Дата начала действия")]
        [DataType(DataType.Date)]
        public DateTime DateStart { get; set; }

        [Display(Name = "Дата окончания действия")]
        [DataType(DataType.Date)]
        public DateTime DateEnd { get; set; }

        /// <summary>
        /// Computed and not stored; both ends are inclusive: DateEnd holds a date, so its whole day
        /// counts.
        /// </summary>
        [NotMapped]
        public bool Actual { get => DateStart <= DateTime.Now && DateEnd >= DateTime.Today; }

        public int[] CList { get; set; }

        [Display(Name = "Разрешить работать со всеми сооружениями в базе")]
        public bool AllIsso { get; set; }

        public dgModuleID[] Modules { get; set; }
    }
}
