using MelmeLix.Models;
using System;
using System.Linq;
using System.Windows.Forms;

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

    /// <summary>
    /// c_isso == -1 is the marker for access to all structures; build it with unlimit().
    /// </summary>
    public class isso
    {
        // индентификатор сооружения
        public int c_isso { get; set; }

        public static isso unlimit() => new isso() { c_isso = -1 };
        // true - доступ ко всем сооружениям
        public bool isUnlimit { get => c_isso == -1; }
    }

    public class issoList
    {
        // список доступных сооружениям
        public int[] cIsso { get; set; }

        // сообщение об ошибке при формировании списка
        public String message { get; set; }

        public issoList() { }
        /// <summary>
        /// new issoList(null) does not compile, because it matches both this and the String
        /// overload; cast the null to pick one.
        /// </summary>
        public issoList(int[] source) => cIsso = source;
        /// <summary>
        /// Only message is set here; cIsso stays null.
        /// </summary>
        public issoList(String message) => this.message = message;
    }

    // запрос на предоставление информации о сооружениях доступных пользователю
    public class UserIssoQuery
    {
        // физический ключ доступа
        public long keyId { get; set; }

        // список сооружений требуемый для выполнения расчетов
        public int[] cIsso { get; set; }
        
        // запрашиваемая операция работы с сооружениями
        public dgModuleID operation { get; set; }
    }

}
