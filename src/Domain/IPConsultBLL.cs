/*
 * Reads an admission's consultation visits, and one visit's free-text extras, from the visit table
 * through DataAccess. The list joins the doctor name, and the single lookup fills an IPConsultDto
 * by opn_key.
 */
using System;
using System.Data;
using Cylaza.Mediware.CAS.Core;

namespace Cylaza.Mediware.CAS.Domain
{
    public class IPConsultBLL
    {
        /// <summary>The consultations of the admission; only the one with serial number slNo when it is above 0.</summary>
        public DataTable EMR_IPAdmitList(string ipNo, string sFromDate, string sToDate, double slNo)
        {
            // The LEFT JOIN keeps visits whose do_code has no doctor row; their doc_name comes
            // back null.
            return DataAccess.GetDataTable(
                "SELECT V.opn_key, V.vsd_date, D.doc_name FROM visit V LEFT JOIN doctor D ON D.do_code = V.do_code " +
                "WHERE V.ip_no = @ip AND (@sl <= 0 OR V.slno = @sl) ORDER BY V.vsd_date",
                ("ip", ipNo), ("sl", slNo));
        }

        public IPConsultDto GetIPConsultation(long opnKey)
        {
            IPConsultDto dto = new IPConsultDto();
            DataTable dt = DataAccess.GetDataTable("SELECT othrinvestigation, othradvice FROM visit WHERE opn_key = @opn", ("opn", opnKey));
            // With no visit for opnKey, the DTO keeps its empty-string defaults. Only the first
            // row is read.
            if (dt.Rows.Count > 0)
            {
                dto.IPOthrInvestigation = Convert.ToString(dt.Rows[0]["othrinvestigation"]);
                dto.IPOthrAdvice = Convert.ToString(dt.Rows[0]["othradvice"]);
            }
            return dto;
        }
    }
}
