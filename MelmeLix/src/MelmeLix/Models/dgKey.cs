/*
 * Data model of an access key, with a numeric id as primary key and the owning organization's
 * name, a title and owner details as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MelmeLix.Models
{
    public class dgKey
    {
        [Key]
        [Display(Name = "Идентификатор ключа")]
        public long keyid { get; set; }

        [Display(Name = "Организация владелец")]
        public string OrgName { get; set; }

        [Display(Name = "Имя ключа")]
        public string title { get; set; }

        [Display(Name = "Сведения о владельце")]
        public string owner { get; set; }
    }
}
