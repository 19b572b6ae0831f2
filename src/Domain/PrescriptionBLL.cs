/*
 * Reads the medicines given in one ER visit on one day, in entry order.
 */
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class PrescriptionBLL
    {
        /// <summary>Medicines given in the ER visit opnKey on visitDate (dd/MM/yyyy).</summary>
        public DataTable LoadERMedforPR(string ptNo, string visitDate, string opnKey)
        {
            // visitDate is parsed by to_date with DD/MM/YYYY and edittime is cut to its day, so
            // every entry made on that day matches.
            return DataAccess.GetDataTable(
                "SELECT edittime, fullmedicinename, dosage, route, ordereddoc, checkedby, givenby, giventime " +
                "FROM er_medicine WHERE pt_no = @pt::bigint AND opn_key = @opn::bigint " +
                "AND edittime::date = to_date(@date, 'DD/MM/YYYY') ORDER BY edittime",
                ("pt", ptNo), ("opn", opnKey), ("date", visitDate));
        }
    }
}
