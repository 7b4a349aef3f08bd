/*
 * Names record operations a form can be asked to perform, a form's completion result, and input
 * character categories.
 */
using System;

namespace RalleTor
{
    public enum FormRequest
    {
        InsertRecord,
        UpdateRecord,
        ViewRecord,
        DeleteRecord,
        CancelRecord,
        RestoreRecord,
        HistoryViewRecord
    }

    public enum FormResponse
    {
        /// <summary>
        /// Numbering starts at 1, so an unset (zero) FormResponse matches neither member.
        /// </summary>
        Incomplete = 1,
        Complete = 2
    }

    public enum charachterType
    {
        Numeric,
        Alphbets,
        Alphanumeric,
        Decimal,
    }
}
