using System;
using System.Linq;

namespace MelmeLix
{
    public class dgUser
    {
        public long KeyID { get; set; }
        public string UserID { get; set; }
        public string FName { get; set; }
        public string LName { get; set; }

        /// <summary>
        /// Joins only non-empty first and last names with a space; if both are null or empty, the
        /// login UserID is shown instead, e.g. FName "Ivan", LName null gives "Ivan".
        /// </summary>
        public string Name
        { get { return String.IsNullOrEmpty(String.Join(" ", new string[] { FName, LName }.Where(i => !String.IsNullOrEmpty(i)))) ? UserID : String.Join(" ", new string[] { FName, LName }.Where(i => !String.IsNullOrEmpty(i))); } }
        public override string ToString()
        {
            return this.Name;
        }
    }

}
