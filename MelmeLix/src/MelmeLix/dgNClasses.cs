using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace MelmeLix
{
    // класс результатов определения несущей способности
    // расчет классов ИССО сделан из условия фильтра по критериям
    [DataContract] public class dgNClasses
    {
        // идентификатор ИССО.
        [DataMember]
        public int cisso { get; set; }
        // сообщение об ошибке
        [DataMember] public String message { get; set; }

        // элементы данного массива определяют минимальный класс
        // (и соответстыующий ему НС) и номер критического типа подвиж. нагрузки
        [DataMember]
        public dgNClassItem[] classes { get; set; }
        
        // minimum возможный  (или вычисленный) класс ИССО
        public double K1 => classes.Count() > 0 && classes.Any(item => !double.IsNaN(item.k1)) ? classes.Min(item => double.IsNaN(item.k1) ? double.MaxValue : item.k1 ) : 0;

        // minimum возможный  (или вычисленный) класс ИССО
        public double K2 => classes.Count() > 0 && classes.Any(item => !double.IsNaN(item.k2)) ? classes.Min(item => double.IsNaN(item.k2) ? double.MaxValue : item.k2) : 0;
        
        // minimum возможный (или вычисленный) класс ИССО
        public double K3 => classes.Count() > 0 && classes.Any(item => !double.IsNaN(item.k3)) ? classes.Min(item => double.IsNaN(item.k3) ? double.MaxValue : item.k3) : 0;

        // Нормативная несущая способность,  тС
        public double Kn => classes.Count() > 0 && K1 != double.MaxValue && classes.Count(item => item.k1 == K1) > 0 ?
            classes.Where(item => item.k1 == K1).Min(item => item.kn) : 0;
    }

    // класс единичного результата определения несущей способности
    [DataContract] public class dgNClassItem
    {
        // идентификатор ИССО.
        public int cisso { get; set; }

        // несущая способность (class) (ключ из справочника мостов)
        [DataMember]
        public int ncp = 0;

        // класс
        [DataMember]
        public double k1 { get; set; }

        // критическая эквивалентная нагрузка, тС
        [DataMember]
        public double k2 { get; set; }

        // Коэффициенты отношения разрушающей фиктивной эквивалентной нагрузки
        // к расчетной нормативной эквивалентной фиктивной нагрузке (принято 3)
        [DataMember]
        public double k3 { get; set; }

        // Нормативная несущая способность,  тС
        [DataMember]
        public double kn { get; set; }

        // Наименование несущей способности
        [DataMember]
        public bool mn { get; set; }

        // Приведенная нагрузка от подвижной нагрузки АК тип 10 (бесконечно N вагонов), тС/м
        [DataMember]
        public short ac { get; set; }

        // Объемный вес грунта засыпки
        [DataMember]
        public Double kg { get; set; }

        /// <summary>
        /// As a DataMember this name is part of the WCF contract; renaming it changes the
        /// serialized data unless a Name is given.
        /// </summary>
        [DataMember]
        public String CpLocation { get; set; }

        [DataMember]
        public String CpType { get; set; }

        [DataMember]
        public int[] ExTypeId { get; set; }

        [DataMember]
        public int CpTypeId { get; set; }
    }

}
