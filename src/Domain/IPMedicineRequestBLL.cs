/*
 * Reads a visit's medicine requests in request-date order. The opn_key arrives as a string and is
 * cast to bigint in SQL.
 */
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class IPMedicineRequestBLL
    {
        /// <summary>The medicines requested in the visit, with the visit's advice.</summary>
        public DataTable GetMedicineRequestDisplay(string opnKey, string sItemCode)
        {
            // Each row carries the visit's othradvice as ADVICE, and requests with no matching
            // visit row are dropped. A non-numeric opnKey fails the bigint cast in PostgreSQL and
            // the call throws.
            return DataAccess.GetDataTable(
                "SELECT V.othradvice AS ADVICE, M.reqdate, M.dosage, M.genericname, M.medicinename, M.multiplefreq, M.itemcode, " +
                "M.frequency, M.route, M.periodtype, M.period, M.periodtypedesc, M.remarks, M.total_qty, M.adv_status " +
                "FROM medicine_request M JOIN visit V ON V.opn_key = M.opn_key WHERE M.opn_key = @opn::bigint ORDER BY M.reqdate",
                ("opn", opnKey));
        }

        public DataTable GetMedicineRequest(string opnKey, string sItemCode, bool bActiveOnly)
        {
            // A narrower column set, read without the visit join.
            return DataAccess.GetDataTable(
                "SELECT reqdate, dosage, genericname, medicinename, periodtype, period, periodtypedesc, total_qty, remarks " +
                "FROM medicine_request WHERE opn_key = @opn::bigint ORDER BY reqdate",
                ("opn", opnKey));
        }
    }
}
