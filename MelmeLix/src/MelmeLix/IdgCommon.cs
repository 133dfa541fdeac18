using MelmeLix.Models;
using System.Collections.Generic;
using System.ServiceModel;

namespace MelmeLix
{
    /// <summary>
    /// Rights lookups: keys to users, and the structures a user may use for a given operation.
    /// </summary>
    [ServiceContract]
    public interface IdgCommon
    {
        // Получить ключи пользователей, связанные с физическим ключом доступа
        [OperationContract]
        IEnumerable<dgUser> GetKeyUsers(long key);

        // получить список сооружений доступных пользователю для выполнения операции с сооружениями
        [OperationContract]
        int[] GetAvailableIssoList(dgUser user, int[] cisso, dgModuleID operation);
    }
}
