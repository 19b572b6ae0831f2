/*
 * Reads a visit's requested investigations of one kind from PostgreSQL, in request-date order.
 * Both methods return the DataTable typed as object.
 */
using System.Data;
using Cylaza.Mediware.CAS.Core;

namespace Cylaza.Mediware.CAS.Domain
{
    public class IPInvestigationBLL
    {
        /// <summary>
        /// The investigations of the given type requested in the visit, by doCode when it is given,
        /// with the visit's other investigations.
        /// </summary>
        public object LoadInvestigationsDisplay(long opnKey, InvestigationDto.InvestigationType type, object oFromDate, object oToDate, object oStatus, string doCode)
        {
            // Every row repeats the visit's othrinvestigation beside one investigation, and the
            // inner join drops investigations with no visit row. A null doCode is sent as "",
            // which turns the doctor filter off.
            return DataAccess.GetDataTable(
                "SELECT V.othrinvestigation, I.procname, I.reqdate, I.description, I.remarks " +
                "FROM investigation I JOIN visit V ON V.opn_key = I.opn_key " +
                "WHERE I.opn_key = @opn AND I.inv_type = @type AND (@do = '' OR I.do_code = @do) ORDER BY I.reqdate",
                ("opn", opnKey), ("type", type.ToString()), ("do", doCode ?? ""));
        }

        /// <summary>
        /// Same investigations without the visit join, so there is no other-investigation column
        /// and no doctor filter.
        /// </summary>
        public object LoadInvestigations(long opnKey, InvestigationDto.InvestigationType type)
        {
            return DataAccess.GetDataTable(
                "SELECT procname, reqdate, description, remarks FROM investigation WHERE opn_key = @opn AND inv_type = @type ORDER BY reqdate",
                ("opn", opnKey), ("type", type.ToString()));
        }
    }
}
