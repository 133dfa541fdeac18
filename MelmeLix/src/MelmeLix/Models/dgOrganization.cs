/*
 * Data model of an organization, with an integer Id and two name strings.
 */
using System;

namespace MelmeLix.Models
{
    public class dgOrganization
    {
        public int Id { get; set; }
        public String snam { get; set; }
        public String name { get; set; }
    }
}
