using System;

namespace RenraVex
{
    /// <summary>
    /// Dates stored as whole days counted from 28/12/1800, the base the SQL uses in
    /// ADDDATE('1800/12/28', days).
    /// </summary>
    public static class DateFunction
    {
        static readonly DateTime BaseDate = new DateTime(1800, 12, 28);

        public static int GetLongDateValue(DateTime date)
        {
            return (date.Date - BaseDate).Days;
        }

        public static DateTime GetDateValue(int days)
        {
            return BaseDate.AddDays(days);
        }
    }
}
