/*
 * Reads the multi-dosage schedule lines of one admission visit.
 */
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class IPPrescriptionBLL
    {
        /// <summary>The dosage entries of the visit's multi-dosage medicines.</summary>
        public DataTable LoadMultiDosage(long opnKey, string ipNo)
        {
            // The join also requires the visit to belong to ipNo, so a mismatched pair gives no
            // rows. Lines are grouped by item, then by slno.
            return DataAccess.GetDataTable(
                "SELECT M.itemcode, M.mutidosagedesc, M.period, M.periodtype, M.dose " +
                "FROM multi_dosage M JOIN visit V ON V.opn_key = M.opn_key WHERE M.opn_key = @opn AND V.ip_no = @ip ORDER BY M.itemcode, M.slno",
                ("opn", opnKey), ("ip", ipNo));
        }
    }
}
