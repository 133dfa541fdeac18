/*
 * Lists the operations that a permission or a request may cover, each with a Russian display
 * description.
 */
using System.ComponentModel;

namespace MelmeLix.Models
{
    public enum dgModuleID
    {
        /// <summary>
        /// Each value is set explicitly, so no number depends on declaration order and adding a
        /// member leaves the existing numbers unchanged.
        /// </summary>
        [Description("Проверка сооружений")] CheckIssoList = 200,
        [Description("Расчет классов ИССО")] CalcateClasses = 300,
        [Description("Определение безопасной скорости")] CalcateSpeed  = 400,
        [Description("Генерация ТП. Главные балки")] GenerateBeam = 1000,
        [Description("Генерация ТП. Плита проезжей части")] GeneratePlate = 1010,
        [Description("Генерация ТП. Ортотропная плита")] GenerateOrtoPlate = 1020,
        [Description("Формирование отчета по грузоподъемности")] GenExReport = 2000,
        [Description("Определение условной несущей способности")] CalcStrength = 3000,
        [Description("Доступ к каталогам")] CatalogsAccess = 4000

    }

}
