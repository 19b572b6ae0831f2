/*
 * Loads saved dynamic forms from PostgreSQL through DataAccess. One query lists the forms saved
 * for a patient and admission in save order. The other turns one form's fields into a two-column
 * HTML table for printing. Both pass their values as named parameters, and the list query adds its
 * date condition only when a date is given.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using Cylaza.Mediware.CAS.Core;

namespace Cylaza.Mediware.CAS.Domain
{
    public class EMRIPDynamicPageGenerationBLL
    {
        /// <summary>
        /// The saved forms of a screen for a patient and admission. A blank value filters nothing,
        /// and a date of new DateTime() means any date.
        /// </summary>
        public DataTable GetEdnTypeofSavedData(string ptNo, string sOpnKey, string sVisitSlNo, string hoCode, string ipNo, string sScreenCode,
            DateTime dDate, string sDoCode, string sEncType, string sEdnType, string sDfcSlNo, string sRepKey)
        {
            // Each "@x = '' OR" pair turns a filter off when its argument is empty, which is why
            // null arguments are turned into "" below.
            string sSql = "SELECT edn_type, do_code, dfc_slno, dfn_opnkey, edc_repkey FROM dynamic_form " +
                          "WHERE (@pt = '' OR pt_no::text = @pt) AND (@ho = '' OR ho_code = @ho) AND (@ip = '' OR ip_no = @ip) " +
                          "AND (@screen = '' OR screen_code = @screen) AND (@enc = '' OR enc_type = @enc)";
            // new DateTime() is DateTime.MinValue, the "no date" value. For a real date, both
            // sides are cast to date, so a value at 14:30 on some day matches every form saved on
            // that day.
            if (dDate != new DateTime())
            {
                sSql += " AND saved_date::date = @date::date";
            }
            // The date parameter is always sent, even when the SQL has no @date, so one argument
            // list serves both query shapes.
            return DataAccess.GetDataTable(sSql + " ORDER BY saved_date",
                ("pt", ptNo ?? ""), ("ho", hoCode ?? ""), ("ip", ipNo ?? ""), ("screen", sScreenCode ?? ""), ("enc", sEncType ?? ""), ("date", dDate));
        }

        /// <summary>The fields of the saved form dto.IcnSlno as printable HTML: label and encoded value.</summary>
        public string LoadHTMLForDynamicPagePrint(EMRIPDynamicPageGenerationDto dto, object oPage, bool bSentenceDisplay)
        {
            // IcnSlno is cast to integer in SQL. A null IcnSlno matches nothing, and the join
            // requires the form's edn_type to equal EdnType, so a form of another type gives an
            // empty table.
            DataTable dt = DataAccess.GetDataTable(
                "SELECT F.label, F.value FROM dynamic_form_field F JOIN dynamic_form D ON D.dfc_slno = F.dfc_slno " +
                "WHERE F.dfc_slno = @slno::integer AND D.edn_type = @edn ORDER BY F.field_order",
                ("slno", dto.IcnSlno), ("edn", dto.EdnType ?? ""));
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<table class='TableData' style='width:100%;'>");
            // Label and value are HTML-encoded, so a stored "<dry>" prints as "&lt;dry&gt;". With
            // no rows, only the opening and closing table tags are returned.
            foreach (DataRow dr in dt.Rows)
            {
                sb.AppendLine("<tr><td style='width:30%;text-align:left;font-weight:bold;'>" + HttpUtility.HtmlEncode(Convert.ToString(dr["label"])) +
                              "</td><td style='text-align:left;'>" + HttpUtility.HtmlEncode(Convert.ToString(dr["value"])) + "</td></tr>");
            }
            sb.AppendLine("</table>");
            return sb.ToString();
        }
    }
}
