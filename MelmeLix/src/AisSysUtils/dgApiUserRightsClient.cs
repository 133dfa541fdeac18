/*
 * Client for the UserRights controller that asks which structures a key may work on and which
 * contracts are active, returning empty results instead of throwing. The contract list is written
 * to a file in the application directory after each successful fetch and read back when the server
 * call fails.
 */
using MelmeLix;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AisSysUtils
{
    public class dgApiUserRightsClient : dgBaseApiClient
    {
        protected override string controllerName => "UserRights";
        protected override Int32 timeout => 3500;
        protected override Boolean silent => false;

        // получить количество активного ДГ договора для ключа с номером keyId
        public Int32 GetActiveDGContracts(long keyId) =>
            GetActiveDGContractsList(keyId) is IEnumerable<dgIssoContract> i ? i.Count(c => c.Active) : 0;

        // получить список ида для ключа рабооты с доступом к ИССО
        public int[] GetUserIssoList(dgUser user, int[] cIsso, MelmeLix.Models.dgModuleID operation)
        {
            try
            {
                return Get<int[]>("GetUserIssoList", new { id = user.KeyID, cisso = cIsso, op = operation });
            }
            catch
            {
                // Any failure of the call gives an empty array, so callers see no structures
                // rather than an error.
                return new int[] { };
            }
        }

        // имя файла с информацией о количестве договоров с ДГс
        private string dgContractsFileName => Path.Combine(AisModuleCore.aisAppCoordinator.AppDir, "dgc.dat");

        // получить список договоров с ДГс
        public IEnumerable<dgIssoContract> GetActiveDGContractsList(long keyId)
        {
            IEnumerable<dgIssoContract> vList = null;

            try
            {
                vList = Get<IEnumerable<dgIssoContract>>("GetActiveContractsList", new { id = keyId });
                // If saving throws, vList is already set, so the file load below is skipped and
                // the fresh list is still returned.
                new aisSecretFile().SaveFile(vList, dgContractsFileName);
                // A null list from the server is returned as is, and GetActiveDGContracts then
                // counts 0 because the type pattern fails on null.
                return vList;
            }
            catch
            {
            }

            if (vList == null)
            {
                try
                {
                    vList = new aisSecretFile().LoadFile<IEnumerable<dgIssoContract>>(dgContractsFileName);
                }
                catch
                {
                    // With neither server nor file, the result is empty and GetActiveDGContracts
                    // yields 0.
                    return new dgIssoContract[] { };
                }
            }

            return vList;
        }
    }
}
