/*
 * Builds two HTML fragments for a patient-record page from request query values and writes each
 * into a server-side div. LoadOperationNotes fetches the operation dates for the patient and
 * doctor named in the request and renders them as a list, marking the first item active and
 * carrying row keys in data attributes. LoadERAssesments reads a shared assessment template from
 * disk and fills its placeholders with a header, hospital details and out-patient details. It then
 * appends the physician's ER exam findings and the emergency medicines given, resolving staff
 * codes to short names. Both methods catch every exception and log it, and each assigns its div
 * only at the very end, so a failure leaves that div unchanged. GetGender maps a one-letter code
 * to a display word.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Data.SqlClient;

public partial class PR_CallFroms : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Receives the operation-date list built by LoadOperationNotes, assigned only after the whole
    /// list has been built.
    /// </summary>
    protected virtual System.Web.UI.HtmlControls.HtmlGenericControl OperationDateSelDiv { get; set; }
    /// <summary>
    /// Receives the filled assessment template built by LoadERAssesments.
    /// </summary>
    protected virtual System.Web.UI.HtmlControls.HtmlGenericControl PatientRecordDiv { get; set; }

    void LoadOperationNotes()
    {
        GenFunction objGen = new GenFunction();
        Cylaza.Mediware.CAS.Domain.OperationNotesBLL objOpNotes = new Cylaza.Mediware.CAS.Domain.OperationNotesBLL();
        System.Data.DataTable dtOPNotesAll = new System.Data.DataTable();
        try
        {
            // The raw pt_no and Docode request values are passed straight to the query, and each
            // returned row becomes one list item.
            dtOPNotesAll = objOpNotes.GetOperationDate(Request["pt_no"], Request["Docode"], "", "");

            string sHTML = "";
            string sData = "";
            // Counts rendered rows so that only the first item, where r is 0, gets the MenuActive
            // class.
            int r = 0;
            sHTML += "<ul style='padding-left: 0px; margin-top: 0px;'>";
            foreach (System.Data.DataRow oRow in dtOPNotesAll.Rows)
            {
                // Null columns become empty attribute values, and only ot_date is quoted; for a
                // row with pt_no 1001 and a null OTNOTE_CODE this yields data-pt_no=1001 …
                // data-ot_code= with nothing after the equals sign.
                sData = " data-pt_no=" + (Microsoft.VisualBasic.Information.IsDBNull(oRow["pt_no"]) ? "" : oRow["pt_no"]);
                sData = sData + " data-ot_date='" + oRow["ot_date"] + "'";
                sData = sData + " data-ot_code=" + (Microsoft.VisualBasic.Information.IsDBNull(oRow["OTNOTE_CODE"]) ? "" : oRow["OTNOTE_CODE"]);
                sData = sData + " data-MHcode=" + (Microsoft.VisualBasic.Information.IsDBNull(oRow["ONC_MHCODE"]) ? "" : oRow["ONC_MHCODE"]);

                if (r == 0)
                    sHTML = sHTML + " <li class='MenuActive' " + sData + ">";
                else
                    sHTML = sHTML + " <li " + sData + ">";
                // ToDate converts ot_date and GetDateString shows it as dd/MM/yyyy; a null or
                // unparsable date throws, which abandons the whole list to the catch block.
                sHTML = sHTML + "<span class='DClass'>" + objGen.GetDateString(Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(oRow["ot_date"]), "dd/MM/yyyy") + "</span> ";
                // Doctor name and description are HTML-encoded, and nulls render as empty text.
                sHTML = sHTML + "<span class='DDClass'>Dr. " + HttpUtility.HtmlEncode(Convert.ToString(Microsoft.VisualBasic.Information.IsDBNull(oRow["Doc_Name"]) ? "" : oRow["Doc_Name"])) + "</span>";
                sHTML = sHTML + "<span class='DDClass'>  (" + HttpUtility.HtmlEncode(Convert.ToString(Microsoft.VisualBasic.Information.IsDBNull(oRow["MHC_DESC"]) ? "" : oRow["MHC_DESC"])) + ")</span>";
                sHTML = sHTML + "</li>";

                r += 1;
            }
            sHTML = sHTML + "</ul>";
            // An empty result still assigns an empty ul element to the div.
            OperationDateSelDiv.InnerHtml = sHTML;
        }
        catch (Exception ex)
        {
            // Logs the method name, message and raw request URL; no markup is written on failure.
            objGen.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
        }
    }
    void LoadERAssesments()
    {
        try
        {
            String strHeadNHtml = "";
            GenFunction objGen = new GenFunction();

            string strHtml = "";
            // The template is resolved from the application root as Html\AssessmentCommon.htm.
            string sFilePath = Server.MapPath("~") + "\\Html\\";
            System.IO.FileInfo oInfo = new System.IO.FileInfo(sFilePath + "AssessmentCommon.htm");
            System.IO.StreamReader oReader = oInfo.OpenText();

            // Contents are HTML-decoded before placeholder replacement, so entity-encoded markup
            // in the template becomes live markup.
            strHtml = Server.HtmlDecode(oReader.ReadToEnd());

            oReader.Close();


            strHeadNHtml = " <table width='100%' border='0' class='HeadStyle' align='center' cellspacing='0' cellpadding='0'><tr>";
            strHeadNHtml += "  <td class='HeadStyle' style='text-align: center;' width='92%'>";
            strHeadNHtml += "  <strong>ER Assessment</strong> </td></tr></table>";

            // Replace substitutes every occurrence of the placeholder; a placeholder absent from
            // the template is silently skipped.
            strHtml = strHtml.Replace("[Title_Head]", strHeadNHtml);

            // HospitalInformation edits the template in place through the ref parameter.
            objGen.HospitalInformation(ref strHtml, "");
            // The "OP" result is placed into the [tableIPPatientInfo] placeholder.
            strHeadNHtml = generateOPPatientInfo("OP");
            strHtml = strHtml.Replace("[tableIPPatientInfo]", strHeadNHtml);
            // The shared assessment template also carries the in-patient line, which an ER visit has not.
            strHtml = strHtml.Replace("[AdditionalInfo]", "");

            //Load Other Information
            DataTable dtphysicianAssesmentDetails = new DataTable();
            // Accumulates all markup that later replaces [DetailsLink]; it stays empty when
            // neither query returns rows.
            string ERTrans = "";
            Cylaza.Mediware.CAS.Domain.PhysicianAssesmentBLL objPhysicianAssesment = new Cylaza.Mediware.CAS.Domain.PhysicianAssesmentBLL();
            // Lets through only an optionally signed number with an optional decimal part and
            // surrounding whitespace. Anything else, including a missing parameter, becomes the
            // literal NULL. Example: " 42 " passes unchanged, while "42;x" yields PM.PT_NO=NULL.
            string sPtNo = Regex.IsMatch(Request["pt_no"] ?? "", @"^\s*-?\d+(\.\d+)?\s*$") ? Request["pt_no"] : "NULL";
            string sOpnKey = Regex.IsMatch(Request["opn_key"] ?? "", @"^\s*-?\d+(\.\d+)?\s*$") ? Request["opn_key"] : "NULL";
            // The filter is a condition string assembled from the two checked values.
            dtphysicianAssesmentDetails = objPhysicianAssesment.GetPhysicianAssesMaster("PM.PT_NO=" + sPtNo + " and PM.OPN_KEY=" + sOpnKey);
            // Only the first returned row is read.
            if (dtphysicianAssesmentDetails.Rows.Count > 0)
            {
                // Opens an outer table whose closing tag is appended after the medicine rows, plus
                // an inner table that is closed at the end of this section.
                ERTrans = ERTrans + "<table width='100%'><tr><td><div style='text-align:left;'>" +
                                        "<table width=100% margin-top:0px>" +
                                         "<tr style='height:30px;'>" +
                                         "<td><span class='SubHeadStyle'><b>Exam Time :</b></span>&nbsp&nbsp " + HttpUtility.HtmlEncode(Convert.ToString(dtphysicianAssesmentDetails.Rows[0]["ERC_EXAMTIME"])) + " Hours " +
                                         "<td></tr>";

                ERTrans = ERTrans + "<tr style='height:0px;'><td><span class='SubHeadStyle'><b>CAD Risk :</b></span>&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp" + HttpUtility.HtmlEncode(Convert.ToString(dtphysicianAssesmentDetails.Rows[0]["ERC_OTHCADRISK"])) + "</td><td></td></tr> ";
                ERTrans = ERTrans + "<tr style='height:30px;'><td><span class='SubHeadStyle'><b>LAB:</b></span>&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp" + HttpUtility.HtmlEncode(Convert.ToString(dtphysicianAssesmentDetails.Rows[0]["ERC_LABOTHER"])) + "</td><td></td></tr> ";
                ERTrans = ERTrans + ("<tr><td style='height: 15px;width:92%; background-color: rgb(224, 223, 223);' colspan='6'><b>Assessment / Plan</b></td></tr>");



                // Only the exact string "Y" counts as yes. Null (DBNull.ToString gives an empty
                // string), "N" or a lowercase "y" all render NO with an empty interpretation cell.
                if (dtphysicianAssesmentDetails.Rows[0]["ERC_ECG"].ToString() == "Y")
                {
                    ERTrans = ERTrans + ("<tr style='height:30px;'><td><span class='SubHeadStyle'><b>ECG : </b></span>&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp YES" +
                                            "</td><td><b>Interpretation :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dtphysicianAssesmentDetails.Rows[0]["ERC_ECGINTERPRETATION"])) + " </td></tr> ");

                }
                else
                {
                    ERTrans = ERTrans + ("<tr style='height:30px;'><td><span class='SubHeadStyle'><b>ECG : </b></span>&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp NO" +
                                            "</td><td></td></tr> ");
                }

                // The same exact-"Y" rule decides the X-ray row.
                if (dtphysicianAssesmentDetails.Rows[0]["ERC_XRAY"].ToString() == "Y")
                {
                    ERTrans = ERTrans + ("<tr style='height:30px;'><td><span class='SubHeadStyle'><b>X-RAY : </b></span>&nbsp&nbsp&nbspYES" +
                                        "</td><td><b>Interpretation :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dtphysicianAssesmentDetails.Rows[0]["ERC_XRAYINTERPRETATION"])) + " </td></br></tr> ");
                }
                else
                {
                    ERTrans = ERTrans + ("<tr style='height:30px;'><td><span class='SubHeadStyle'><b>X-RAY: </b></span>&nbsp&nbsp&nbsp&nbsp NO" +
                                            "</td><td></td></br></tr> ");
                }

                ERTrans = ERTrans + ("</table></div></td></tr>");

            }


            //Er Medicine Load
            Cylaza.Mediware.CAS.Domain.PrescriptionBLL prscBLLObj = new Cylaza.Mediware.CAS.Domain.PrescriptionBLL();
            DataTable dtERMed = new DataTable();

            // vsd_date is parsed and reformatted as dd/MM/yyyy before the query; a value that
            // cannot be parsed throws, and the whole assessment is abandoned to the catch block.
            dtERMed = prscBLLObj.LoadERMedforPR(Request["pt_no"].Trim(), objGen.GetDateString(Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(Request["vsd_date"]), "dd/MM/yyyy"), Request["opn_key"]);

            // The section header and column titles are emitted only when at least one medicine row
            // exists.
            if (dtERMed.Rows.Count > 0)
            {
                ERTrans += "<tr style='text-align:left;'><td style='height: 15px;width:92%; background-color: rgb(224, 223, 223);' colspan='6'><b>Emergency Medicine Given</b></td></tr>";
                ERTrans += ("<tr><td><table width='100%' class='TableData FS11 TableDataHover' align='left' cellpadding='0' cellspacing='1'>");
                ERTrans += (" <tr>");
                ERTrans += ("<th class='TableHead'>Time ordered</th>");
                ERTrans += ("<th class='TableHead'>Medication</th>");
                ERTrans += ("<th class='TableHead'>Dose</th>");
                ERTrans += ("<th class='TableHead'>Route</th>");
                ERTrans += ("<th class='TableHead'>Ordered by</th>");
                ERTrans += ("<th class='TableHead'>Checked by/ ID #</th>");
                ERTrans += ("<th class='TableHead'>Given by RN/ ID#</th>");
                ERTrans += ("<th class='TableHead'>Time given</th>");
                ERTrans += ("</tr>");
                // Each row yields exactly eight cells in header order, and null columns become
                // non-breaking-space cells so the columns stay aligned.
                foreach (DataRow drw in dtERMed.Rows)
                {
                    ERTrans += ("<tr style='text-align:left;'>");
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["EditTime"]))
                    {
                        // Invariant culture with a 12-hour clock, so a time of 14:05:09 shows as
                        // 02:05:09 PM after the dd/MM/yyyy date.
                        ERTrans += ("<td>" + Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(drw["EditTime"]).ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture) + "</td>");
                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["FullMedicineName"]))
                    {
                        ERTrans += ("<td>" + HttpUtility.HtmlEncode(Convert.ToString(drw["FullMedicineName"])) + "</td>");
                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["Dosage"]))
                    {
                        ERTrans += ("<td align='center'>" + HttpUtility.HtmlEncode(Convert.ToString(drw["Dosage"])) + "</td>");
                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["Route"]))
                    {
                        ERTrans += ("<td>" + HttpUtility.HtmlEncode(Convert.ToString(drw["Route"])) + "</td>");
                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["OrderedDoc"]))
                    {
                        ERTrans += ("<td>" + HttpUtility.HtmlEncode(Convert.ToString(drw["OrderedDoc"])) + "</td>");
                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }

                    String condition = "";
                    // One user-profile object per medicine row, reused for both the checker and
                    // the giver lookups.
                    Cylaza.Mediware.CAS.Domain.UserProfileBLL objUserUpl = new Cylaza.Mediware.CAS.Domain.UserProfileBLL();
                    DataTable DtUserdetails = new DataTable();
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["CheckedBy"]))
                    {
                        // The staff code is trimmed and its single quotes doubled before it goes
                        // into the quoted SQL literal; a code AB'1 becomes A.US_CODE = 'AB''1'.
                        condition = ("A.US_CODE = '" + drw["CheckedBy"].ToString().Trim().Replace("'", "''") + "'");
                        DtUserdetails = objUserUpl.GetDatatable(condition);
                        // A code with no matching user renders an empty cell rather than the raw
                        // code.
                        if (DtUserdetails.Rows.Count > 0)
                        {
                            ERTrans += ("<td>" + HttpUtility.HtmlEncode(Convert.ToString(DtUserdetails.Rows[0]["UserShortName"])) + "</td>");
                        }
                        else
                        {
                            ERTrans += ("<td>&nbsp;</td>");
                        }

                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["GivenBy"]))
                    {
                        // Same lookup for the giver, reusing condition and DtUserdetails from the
                        // checker lookup.
                        condition = ("A.US_CODE = '" + drw["GivenBy"].ToString().Trim().Replace("'", "''") + "'");
                        DtUserdetails = objUserUpl.GetDatatable(condition);
                        if (DtUserdetails.Rows.Count > 0)
                        {
                            ERTrans += ("<td>" + HttpUtility.HtmlEncode(Convert.ToString(DtUserdetails.Rows[0]["UserShortName"])) + "</td>");
                        }
                        else
                        {
                            ERTrans += ("<td>&nbsp;</td>");
                        }

                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    if (!Microsoft.VisualBasic.Information.IsDBNull(drw["GivenTime"]))
                    {
                        // Given time uses the same invariant 12-hour format as the ordered time.
                        ERTrans += ("<td>" + Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(drw["GivenTime"]).ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture) + "</td>");
                    }
                    else
                    {
                        ERTrans += ("<td>&nbsp;</td>");
                    }
                    ERTrans += ("</tr>");

                }

                // Closes the medicine table, its wrapper row and the outer table opened with the
                // assessment section.
                ERTrans += "</table></td></tr></table>";

            }

            // ERTrans fills [DetailsLink] and is empty when neither section had data.
            strHtml = strHtml.Replace("[DetailsLink]", ERTrans);

            // The div is assigned only after every section has been built without an exception.
            PatientRecordDiv.InnerHtml = strHtml;
        }
        catch (Exception ex)
        {
            // A fresh GenFunction is needed because objGen is declared inside the try block and is
            // out of scope here.
            GenFunction objGenLog = new GenFunction();
            objGenLog.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
        }
    }

    /// <summary>
    /// "M", "F" and "T" map to their words, while "O" and any other code, null included, fall
    /// through to "Other".
    /// </summary>
    String GetGender(String GenderCode)
    {

        String gender;
        switch (GenderCode)
        {
            case "M":
                gender = "Male";
                break;
            case "F":
                gender = "Female";
                break;
            case "T":
                gender = "Transgender";
                break;
            case "O":
                gender = "Other";
                break;
            default:
                gender = "Other";
                break;
        }
        return gender;
    }
}
