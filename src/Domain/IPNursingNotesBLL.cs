/*
 * Reads an admission's nursing notes with the writer's user name, leaving the date and time
 * formatting to PostgreSQL.
 */
using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class IPNursingNotesBLL
    {
        /// <summary>The nursing notes of the admission written from dFrom on, oldest first.</summary>
        public DataTable GetNursingNotes(string ipNo, DateTime dFrom, string sSource)
        {
            // A note written at 08:05 gets NursingNote_Time "08:05". A note whose us_code has no
            // user row gets a null UseName.
            return DataAccess.GetDataTable(
                "SELECT to_char(N.nn_date, 'DD/MM/YYYY HH24:MI') AS NursingNote_Date, N.planof_action, " +
                "to_char(N.nn_date, 'HH24:MI') AS NursingNote_Time, N.nursing_note, U.user_name AS UseName " +
                "FROM nursing_note N LEFT JOIN user_profile U ON U.us_code = N.us_code " +
                "WHERE N.ip_no = @ip AND N.nn_date >= @from ORDER BY N.nn_date",
                ("ip", ipNo), ("from", dFrom));
        }
    }
}
