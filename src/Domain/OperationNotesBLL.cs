/*
 * Lists a patient's operation notes with the operating doctor's name, read from PostgreSQL through
 * DataAccess.
 */
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class OperationNotesBLL
    {
        /// <summary>The patient's operations, newest first; only those of doCode when it is given.</summary>
        public DataTable GetOperationDate(string ptNo, string doCode, string sFromDate, string sToDate)
        {
            // ptNo is cast to bigint in SQL. A null doCode becomes "" and turns off the doctor
            // filter.
            return DataAccess.GetDataTable(
                "SELECT O.pt_no, O.ot_date, O.otnote_code, O.onc_mhcode, D.doc_name, O.mhc_desc " +
                "FROM operation_note O LEFT JOIN doctor D ON D.do_code = O.do_code " +
                "WHERE O.pt_no = @pt::bigint AND (@do = '' OR O.do_code = @do) ORDER BY O.ot_date DESC",
                ("pt", ptNo), ("do", doCode ?? ""));
        }
    }
}
