/*
 * Builds an inpatient's initial assessment as HTML and writes it into PatientRecordDiv.
 * LoadInitialAssessment reads an HTML template from the site's Html folder and fills its
 * placeholders in order: patient info from GenarateIpPatientInfo, hospital details through
 * GenFunction.HospitalInformation, a one-line summary of additional patient details, and finally
 * the assessment sections, which are built up in a StringBuilder. Both database lookups are keyed
 * by the IP_NO request value, and only the first row of each result is read. Any exception is
 * logged, and the div is then left as it was, because it is assigned only as the last step.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Cylaza;
using System.Text;
using System.IO;
using System.Web.SessionState;
using Microsoft.VisualBasic;

public partial class PR_CallFroms : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    
    /// <summary>
    /// Takes no arguments; the inpatient number comes from Request["IP_NO"], so the method only
    /// works inside a request that carries that value. The placeholders [tableIPPatientInfo],
    /// [AdditionalInfo] and [DetailsLink] are filled with String.Replace. That call replaces every
    /// occurrence and does nothing if the template lacks a placeholder, so the template file and
    /// this method must agree on those names. PatientRecordDiv.InnerHtml is set only after every
    /// earlier step has succeeded.
    /// </summary>
    public void LoadInitialAssessment(){
    
    try
    {
    // The empty table is only a placeholder until GetInPatientADDITIONALInfo returns its own table
    // below; only row zero of that result is read.
    DataTable dtIPpatientadditional = new DataTable();

        
    Cylaza.Mediware.CAS.Domain.InPatientBLL InpatientBLL = new Cylaza.Mediware.CAS.Domain.InPatientBLL();
    // strTemplate collects the HTML that replaces [DetailsLink]. It always gets an opening div in
    // the branch after the summary and a closing div after the assessment block. So even when no
    // assessment row exists, the placeholder becomes a valid empty div.
    StringBuilder strTemplate = new StringBuilder();
    GenFunction GenFun = new GenFunction();
    string formContent = "";

    // Server.MapPath("~") gives the physical application root, so the template is read from
    // InitialAssessment.htm in its Html subfolder. A missing file makes OpenText throw
    // FileNotFoundException, which the catch block below logs.
    string strHTml = Server.MapPath("~") + "\\Html\\";
    FileInfo theSourceFile = new FileInfo(strHTml + "InitialAssessment.htm");
    StreamReader reader = theSourceFile.OpenText();
    // The template is HTML-decoded right after reading, so any entity-encoded markup in the file
    // becomes live markup before the placeholders are filled.
    formContent = Server.HtmlDecode(reader.ReadToEnd()); //Get all the Content inside the Template
    reader.Close();

    // GenarateIpPatientInfo is called with an empty string, and its result fills
    // [tableIPPatientInfo]. HospitalInformation then edits formContent in place through its ref
    // parameter, so it must run after the template text has been loaded into formContent.
    string strIPPatientInfo = GenarateIpPatientInfo("");
    formContent = formContent.Replace("[tableIPPatientInfo]", strIPPatientInfo);
    GenFun.HospitalInformation(ref formContent, ""); //Replace hospital Details

    // Request["IP_NO"] searches the query string, form, cookies and server variables in turn, and
    // is null when none has the key. The same value is passed to the assessment lookup further
    // down, so both sections describe the same admission.
    dtIPpatientadditional = InpatientBLL.GetInPatientADDITIONALInfo(Request["IP_NO"]);
    string ADD_STR = "";
    // Builds the [AdditionalInfo] summary from five columns. Each column adds a coloured span
    // followed by " | ", but only when it is non-null and has non-blank text. Values are
    // HTML-encoded, while the labels and spans are fixed markup. A missing row leaves ADD_STR
    // empty.
    if (dtIPpatientadditional.Rows.Count > 0)
    {
        if (dtIPpatientadditional.Rows[0]["BloodGroup"] != DBNull.Value && (dtIPpatientadditional.Rows[0]["BloodGroup"]).ToString().Trim().Length > 0)
        {
            ADD_STR = ADD_STR + "<span style='color:Navy;'>Blood Group : " + HttpUtility.HtmlEncode(dtIPpatientadditional.Rows[0]["BloodGroup"].ToString()) + "</span> | ";
        }
        if (dtIPpatientadditional.Rows[0]["Nationality"] != DBNull.Value && (dtIPpatientadditional.Rows[0]["Nationality"]).ToString().Trim().Length > 0)
        {
            ADD_STR = ADD_STR + "<span style='color:Navy;'>Nationality : " + HttpUtility.HtmlEncode(dtIPpatientadditional.Rows[0]["Nationality"].ToString()) + "</span> | ";
        }
        if (dtIPpatientadditional.Rows[0]["MaritalStatus"] != DBNull.Value && dtIPpatientadditional.Rows[0]["MaritalStatus"].ToString().Trim().Length > 0)
        {
            ADD_STR = ADD_STR + "<span style='color:Navy;'>Marital Status : " + HttpUtility.HtmlEncode(dtIPpatientadditional.Rows[0]["MaritalStatus"].ToString()) + "</span> | ";
        }
        if (dtIPpatientadditional.Rows[0]["Religion"] != DBNull.Value && (dtIPpatientadditional.Rows[0]["Religion"]).ToString().Trim().Length > 0)
        {
            ADD_STR = ADD_STR + "<span style='color:Navy;'>Religion : " + HttpUtility.HtmlEncode(dtIPpatientadditional.Rows[0]["Religion"].ToString()) + "</span> | ";
        }
        if (dtIPpatientadditional.Rows[0]["Doctor"] != DBNull.Value && (dtIPpatientadditional.Rows[0]["Doctor"]).ToString().Trim().Length > 0)
        {
            // The consultant span uses a different colour from the other four fields, so the
            // doctor's name stands apart in the summary line.
            ADD_STR = ADD_STR + "<span style='color:#C71585;'>Consultant : " + HttpUtility.HtmlEncode(dtIPpatientadditional.Rows[0]["Doctor"].ToString()) + "</span> | ";

        }
        // Trimming removes the space after the last " | ", which leaves "|" as the final
        // character; Strings.Right detects it and Strings.Left cuts it off. Example: with only
        // Blood Group "B+" present, "...Blood Group : B+</span> | " trims so that it ends in "|",
        // and becomes "...Blood Group : B+</span> ". If no field qualified, the string stays
        // empty, and Strings.Right of an empty string returns an empty string, so nothing is cut.
        ADD_STR = ADD_STR.Trim();
        if (Strings.Right(ADD_STR, 1) == "|")
        {
            ADD_STR = Strings.Left(ADD_STR, Strings.Len(ADD_STR) - 1);
        }
}
    // Both branches fill [AdditionalInfo] and open the same div. The only difference is whether
    // the summary or an empty string goes into the template, so the placeholder never survives
    // into the output.
    if (ADD_STR.Trim().Length > 0)
    {
        formContent = formContent.Replace("[AdditionalInfo]", ADD_STR);
        strTemplate.AppendLine("<div  style=' '>");
    }
    else
    {
        formContent = formContent.Replace("[AdditionalInfo]", "");       
        strTemplate.AppendLine("<div  style=' '>");
    }
    DataTable dtInitialAssessment = new DataTable();
    // The second argument, "admission", is passed through with the same IP_NO. When no row comes
    // back, the whole assessment block is skipped and only the empty div reaches [DetailsLink]. If
    // several rows come back, only row zero is shown.
    dtInitialAssessment = InpatientBLL.GetIPinitialAssessment(Request["IP_NO"], "admission");
    if (dtInitialAssessment.Rows.Count > 0)
    {
        // The diagnosis and history sections are separate tables placed before the main grid. Each
        // appears only when its column is non-null and has non-blank text, so a blank value hides
        // the heading as well as the text.
        if (dtInitialAssessment.Rows[0]["AdmissionDiagoniseDesc"] != DBNull.Value && (dtInitialAssessment.Rows[0]["AdmissionDiagoniseDesc"]).ToString().Trim().Length > 0)
        {
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr >");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Maroon;'><span style='border-bottom:1px solid silver;'>Diagnosis on Admission</span></td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:navy;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["AdmissionDiagoniseDesc"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");

            strTemplate.AppendLine("</table>");  
        }

        if (dtInitialAssessment.Rows[0]["PreHistoryDesc"] != DBNull.Value && (dtInitialAssessment.Rows[0]["PreHistoryDesc"]).ToString().Trim().Length > 0)
        {
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Maroon;'><span style='border-bottom:1px solid silver;'>Past Medical/Surgical History</span></td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:navy;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["PreHistoryDesc"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("</table>");
        }
        if (dtInitialAssessment.Rows[0]["DischargeDiagoniseDesc"] != DBNull.Value && (dtInitialAssessment.Rows[0]["DischargeDiagoniseDesc"]).ToString().Trim().Length > 0)
        {
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Maroon;'><span style='border-bottom:1px solid silver;'>Diagnosis on Discharge</span></td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:navy;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["DischargeDiagoniseDesc"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("</table>");
        }


        
        // Main grid. Each two-field row holds eight cells: label, red colon, value, an empty
        // spacer cell, then a second label, colon, value and an empty trailing cell. That is why
        // the full-width rows below use colspan 8. This table stays open through every section
        // below and closes after the Entered User row.
        strTemplate.AppendLine("<table cellpadding=0 cellspacing=0 style='width:100%;margin-top:10px;margin-bottom:10px;'>");
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Ambulatory Status");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;color:red;text-align:left'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;'>");
        // Unlike the diagnosis sections, grid fields test only for DBNull. A null value shows
        // "--", while a non-null empty string leaves the value cell blank. The same rule holds for
        // every other single-value grid field below.
        if (dtInitialAssessment.Rows[0]["NAC_AMBSTATUS"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_AMBSTATUS"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;'>");
        strTemplate.AppendLine("</td>");
            /* Appearance */
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Appearance");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;color:red;text-align:left'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;'>");
        if (dtInitialAssessment.Rows[0]["NAC_APPEARANCE"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_APPEARANCE"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");                   
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("<tr>");

       
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Allergic To");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;color:red;text-align:left'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;'>");
        // The allergy text is printed exactly as stored, HTML-encoded and trimmed; a null value
        // shows "--".
        if (dtInitialAssessment.Rows[0]["NAC_ALLERGY"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_ALLERGY"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;'>");
        strTemplate.AppendLine("</td>");
            /* Infectivity */
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Infectivity");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;'>");
        if (dtInitialAssessment.Rows[0]["NAC_INFECT"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_INFECT"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");  
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("<tr>");
        // This row and the Restraints cells carry bottom padding on every cell, which adds space
        // before the Ordering Doctor row.
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;padding-bottom:10px;'>");
        strTemplate.AppendLine("Isolation");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;padding-bottom:10px;'>");
        if (dtInitialAssessment.Rows[0]["NAC_ISOLATION"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_ISOLATION"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;padding-bottom:10px;'>");
        strTemplate.AppendLine("</td>");
            /* Restraints */
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;padding-bottom:10px;'>");
        strTemplate.AppendLine("Restraints");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;padding-bottom:10px;'>");
        if (dtInitialAssessment.Rows[0]["NAC_RESTRAINT"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_RESTRAINT"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Ordering Doctor");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;'>");
        // NAC_ORDDOCODE is printed as stored, under the label Ordering Doctor; no lookup of the
        // value is made here.
        if (dtInitialAssessment.Rows[0]["NAC_ORDDOCODE"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_ORDDOCODE"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;'>");
        strTemplate.AppendLine("</td>");
            /* Consent */
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Consent");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;'>");
        if (dtInitialAssessment.Rows[0]["NAC_CONSENTOF"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_CONSENTOF"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
            /* Vulnerability */
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Vulnerability");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        // The value cell spans five columns, so the list can run across the rest of the row
        // instead of sharing it with a second field.
        strTemplate.AppendLine("<td colspan='5' style='width:20%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // Multi-value columns hold items separated by pipes, which are turned into an English
        // list. Example "A|B|C": encoding and Replace give "A, B, C"; the last ", " is at index 4,
        // so Insert gives "A, B and , C", the second Replace gives "A, B and C", and "." is
        // appended. "A|B" becomes "A and B."; a single item "A" has no ", " and becomes "A."; an
        // empty non-null value prints only ".". A ", " already inside an item is treated like a
        // separator.
        if (dtInitialAssessment.Rows[0]["NAC_VULNER"] != DBNull.Value)
        {
            string strFacilities = HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_VULNER"].ToString().Trim()).Replace("|", ", ");
            if (strFacilities.LastIndexOf(", ") > 0)
            {
                strFacilities = strFacilities.Insert(strFacilities.LastIndexOf(", "), " and ");
            }
            strFacilities = strFacilities.Replace(" and , "," and ") + ".";
            strTemplate.AppendLine(strFacilities);
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
       //  <!--Braden Scale--!>
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Skin Assessment");//Skin Assessment
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:1%;text-align:left;color:red;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:40%;text-align:left;'>");
        // When present, the Braden score is shown after the fixed prefix "Braden Scale - "; the
        // prefix is not encoded, only the score is.
        if (dtInitialAssessment.Rows[0]["NAN_BRADENSCORE"] != DBNull.Value)
        {
            strTemplate.AppendLine("Braden Scale - " + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAN_BRADENSCORE"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;'>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  style='vertical-align:middle;width:40%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Pain Assessment");//Pain Assessment
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:1px;text-align:left;'>");
        // The pain score has no DBNull check here. DBNull.Value.ToString() returns an empty
        // string, so a null score leaves this cell showing only the red colon.
        strTemplate.AppendLine("<font color='red'>:</font> " + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAN_PAINSCORE"].ToString().Trim()));
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td colspan=\"3\"  style='vertical-align:middle;width:5px;text-align:left;'>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("</tr>");
        //   <!--Image--!>
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td colspan=\"8\" style='vertical-align:middle;width:20%;text-align:left;padding:10px;'>");
        strTemplate.AppendLine("<table style='width:100%'>");
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td colspan=\"6\">");
        strTemplate.AppendLine("<span style='color:#C71585;border-bottom:1px dashed gray;'>Reference image for analyzing Pain Scores</span><br /><br /> ");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("<tr>");
        // The do-while writes six cells, for scores 0 through 5. Each holds an image named after
        // its number under ../PR/PainScores/, a path resolved relative to the page URL. The image
        // whose number equals the score is drawn at full opacity and the rest at 40 percent, set
        // both as opacity and as an alpha filter. Example: score "3" shows 3.png at full strength
        // and fades 0, 1, 2, 4 and 5; a score of 7 or "2.5" matches none, so all six are faded.
        int intPain = 0;
        do 
        {
            strTemplate.AppendLine("<td>");
            if (dtInitialAssessment.Rows[0]["NAN_PAINSCORE"] != DBNull.Value)
            {
                // Conversion.Val reads the leading numeric part of the text and returns a double,
                // so "4 moderate" counts as 4. A non-null empty string gives 0 and highlights
                // 0.png, while a null score takes the else branch and fades every image.
                if(Conversion.Val(dtInitialAssessment.Rows[0]["NAN_PAINSCORE"].ToString().Trim()) == intPain)
                {
                string strPSImgPath = "../PR/PainScores/" + intPain.ToString().Trim() + ".png";
                strTemplate.AppendLine("<img style='vertical-align:middle;' src='" + strPSImgPath + "' />");
                }
                else
                {
                string strPSImgPath = "../PR/PainScores/" + intPain.ToString().Trim() + ".png";
                strTemplate.AppendLine("<img style='vertical-align:middle;opacity: 0.4;filter: alpha(opacity=40);' src='" + strPSImgPath + "' />");
                }
            }
            else
            {
                string strPSImgPath = "../PR/PainScores/" + intPain.ToString().Trim() + ".png";
                strTemplate.AppendLine("<img style='vertical-align:middle;opacity: 0.4;filter: alpha(opacity=40);' src='" + strPSImgPath + "' />");
            }
            strTemplate.AppendLine("</td>");
            intPain = intPain + 1;
        } while (intPain <= 5);  
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("</table>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("</tr>");
        //<!--Neurological Status-->
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Neurological Status");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;text-align:left;color:red;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td colspan=\"2\" style='width:20%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // The orientation list uses the same pipe-to-list formatting as Vulnerability. Example
        // with a leading pipe: "|Place" becomes ", Place". The last ", " is then at index 0, which
        // fails the greater-than-zero test, so no " and " is inserted and ", Place." is printed.
        if (dtInitialAssessment.Rows[0]["NAC_ORIENTEDTO"] != DBNull.Value)
        {
            string strEncode = HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_ORIENTEDTO"].ToString().Trim()).Replace("|", ", ");
            if (strEncode.LastIndexOf(", ") > 0)
            {
              strEncode = strEncode.Insert(strEncode.LastIndexOf(", "), " and ");
            }
            strEncode = strEncode.Replace(" and , "," and ") + ".";
            strTemplate.AppendLine(strEncode);
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;'>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:20%;text-align:left;color:Maroon;'>");
        strTemplate.AppendLine("Glasgow&nbsp;Coma&nbsp;Scale");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='vertical-align:middle;width:1%;text-align:left;'>");
        // The red colon for the coma scale sits inside the value cell rather than in a separate
        // colon cell. That is why the null branch also prints its own ": --" here.
        if (dtInitialAssessment.Rows[0]["NAN_COMASCORE"] != DBNull.Value)
        {
            strTemplate.AppendLine("<span style='padding-top:5px;'><font color='red'> : </font>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAN_COMASCORE"].ToString().Trim()) + "</span> ");
        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  style=''>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("</tr>");
        //  <!--Nutritional Assessment-->
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td colspan='2' style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Nutritional&nbsp;Assessment&nbsp;");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  colspan='4' style='width:1%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // The nutrition text is built from NAC_NUTRITYPE, NAC_NUTRICAT and NAC_NUTRICATREM joined
        // by " - ". Only NAC_NUTRITYPE decides whether the row shows data; a null NAC_NUTRICAT or
        // NAC_NUTRICATREM shows as an empty part between the dashes, such as "Oral -  - ".
        if (dtInitialAssessment.Rows[0]["NAC_NUTRITYPE"] != DBNull.Value)
        {
            string strNutritional = "<font color='red'>&nbsp;:  </font> &nbsp;" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_NUTRITYPE"].ToString().Trim()) + " - " + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_NUTRICAT"].ToString().Trim()) + " - " + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_NUTRICATREM"].ToString().Trim());
            strTemplate.AppendLine(strNutritional);
        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style=''>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;padding-bottom:10px;'>");
        strTemplate.AppendLine("Feed");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;color:red;text-align:left;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;padding-bottom:10px;'>");
        // In this row and the next, the second label spans two columns, which pushes its colon and
        // value one cell to the right. The row still totals eight cells, but without the empty
        // trailing cell used in the rows above.
        if (dtInitialAssessment.Rows[0]["NAC_FEED"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_FEED"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;padding-bottom:10px;'>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td colspan=\"2\" style='text-align:left;color:Maroon;padding-bottom:10px;'>");
        strTemplate.AppendLine("Personal Hygiene");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;color:red;text-align:left;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;padding-bottom:10px;'>");
        if (dtInitialAssessment.Rows[0]["NAC_HYGIENE"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_HYGIENE"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("</tr>");
        strTemplate.AppendLine("<tr>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;color:Maroon;padding-bottom:10px;'>");
        strTemplate.AppendLine("Elimination Need");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:1%;color:red;text-align:left;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:20%;text-align:left;padding-bottom:10px;'>");
        if (dtInitialAssessment.Rows[0]["NAC_ELIMINATION"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_ELIMINATION"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:16%;text-align:center;color:gray;height:20px;border-left:0px solid gray;padding-bottom:10px;'>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td colspan=\"2\" style='text-align:left;color:Maroon;padding-bottom:10px;'>");
        strTemplate.AppendLine("Rehabilitation Pattern");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='color:red;text-align:left;padding-bottom:10px;'>");
        strTemplate.AppendLine(":");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style='width:30%;text-align:left;padding-bottom:10px;'>");
        // The value cell is set to 30 percent width, wider than the 20 percent used for the other
        // value cells, giving the rehabilitation text more room at the end of the row.
        if (dtInitialAssessment.Rows[0]["NAC_REHABPATTERN"] != DBNull.Value)
        {
            strTemplate.AppendLine(HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_REHABPATTERN"].ToString().Trim()));
        }
        else
        {
            strTemplate.AppendLine("--");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("</tr>");
        //  <!--Recording-->
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td colspan='2' style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Recording");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  colspan='4' style='width:1%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // Only NAC_VITALS decides whether this row shows data. A null NAC_FLUIDBAL still prints
        // its bracket, with an empty value, as "[ Fluid Balance -  ]".
        if (dtInitialAssessment.Rows[0]["NAC_VITALS"] != DBNull.Value)
        {
            string strRecording = "<font color='red'>&nbsp;:  </font> &nbsp;[ Vital Signs - " + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_VITALS"].ToString().Trim()) + " ] and [ Fluid Balance - " + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_FLUIDBAL"].ToString().Trim()) + " ]";
            strTemplate.AppendLine(strRecording);
        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style=''>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
        //  <!--Recreational/Facilities-->
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td colspan='2' style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Recreational/Facilities");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  colspan='4' style='width:1%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // The recreation list uses the same pipe-to-list formatting. The red colon is added only
        // when data exists; a null value shows a plain ": --" instead.
        if (dtInitialAssessment.Rows[0]["NAC_RECREATION"] != DBNull.Value)
        {
            string strRecreation = HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_RECREATION"].ToString().Trim()).Replace("|", ", ");
            if (strRecreation.LastIndexOf(", ") > 0)
            {
                strRecreation = strRecreation.Insert(strRecreation.LastIndexOf(", "), " and ");
            }
            strRecreation = strRecreation.Replace(" and , ", " and ") + ".";
            strTemplate.AppendLine("<font color='red'>&nbsp;:  </font> &nbsp;" + strRecreation);
        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style=''>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");

            /* Habits/Addictions */
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td colspan='2' style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Habits/Addictions");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  colspan='4' style='width:1%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // Habits use the same pipe-to-list formatting and colon handling as
        // Recreational/Facilities above.
        if (dtInitialAssessment.Rows[0]["NAC_HABITS"] != DBNull.Value)
        {
            string strHabits = HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_HABITS"].ToString().Trim()).Replace("|", ", ");
            if (strHabits.LastIndexOf(", ") > 0)
            {
              strHabits = strHabits.Insert(strHabits.LastIndexOf(", "), " and ");
            }
            strHabits = strHabits.Replace(" and , "," and ") + ".";
            strTemplate.AppendLine("<font color='red'>&nbsp;:  </font> &nbsp;" + strHabits);
        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style=''>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");

            /* Presence of */
        strTemplate.AppendLine("<tr style=''>");
        strTemplate.AppendLine("<td colspan='2' style='width:20%;text-align:left;color:Maroon;padding-top:10px;padding-bottom:10px;'>");
        strTemplate.AppendLine("Presence of");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td  colspan='4' style='width:1%;text-align:left;padding-top:10px;padding-bottom:10px;'>");
        // After the same list formatting, the Presence of text is placed in a nested table with
        // its own colon cell, inside the four-column value cell. It therefore gets extra top and
        // bottom margin compared with the sibling rows.
        if (dtInitialAssessment.Rows[0]["NAC_PRESENCEOF"] != DBNull.Value)
        {
            string strPresence = HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_PRESENCEOF"].ToString().Trim()).Replace("|", ", ");
            if (strPresence.LastIndexOf(", ") > 0)
            {
                strPresence = strPresence.Insert(strPresence.LastIndexOf(", "), " and ");
            }
            strPresence = strPresence.Replace(" and , ", " and ") + ".";
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;color:red;'>&nbsp;:&nbsp;</td>");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;'>" + strPresence + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("</table>");

        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td style=''>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");


        // Valuables, Health Education and Referals each become a full-width row, with colspan 8
        // across the grid, holding a nested table with a heading. Each appears only when its main
        // column is non-null and has non-blank text.
        if (dtInitialAssessment.Rows[0]["NAC_VALUABLES"] != DBNull.Value && (dtInitialAssessment.Rows[0]["NAC_VALUABLES"]).ToString().Trim().Length > 0)
        {

            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td colspan=\"8\" style='vertical-align:middle;width:20%;text-align:left;'>");
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr >");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Maroon;'><span style='border-bottom:1px solid silver;'>Valuables if any</span></td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:navy;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_VALUABLES"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("</table>");
            strTemplate.AppendLine("</td>");
            strTemplate.AppendLine("</tr>");

        }

        // Once this block is shown, the NAC_EDUCATEREM row is always written beneath the main
        // text. A null or empty remark gives an empty row, because DBNull converts to an empty
        // string.
        if (dtInitialAssessment.Rows[0]["NAC_EDUCATE"] != DBNull.Value && (dtInitialAssessment.Rows[0]["NAC_EDUCATE"]).ToString().Trim().Length > 0)
        {
            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td colspan=\"8\" style='vertical-align:middle;width:20%;text-align:left;'>");
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr >");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Maroon;'><span style='border-bottom:1px solid silver;'>Health Education (Patients & Relatives)</span></td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:navy;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_EDUCATE"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_EDUCATEREM"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("</table>");
            strTemplate.AppendLine("</td>");
            strTemplate.AppendLine("</tr>");
        }

        // As with education, the NAC_REFDET detail row is written unconditionally inside this
        // block and appears empty when that column has no value.
        if (dtInitialAssessment.Rows[0]["NAC_REFERAL"] != DBNull.Value && (dtInitialAssessment.Rows[0]["NAC_REFERAL"]).ToString().Trim().Length > 0)
        {
            strTemplate.AppendLine("<tr>");
            strTemplate.AppendLine("<td colspan=\"8\" style='vertical-align:middle;width:20%;text-align:left;'>");
            strTemplate.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
            strTemplate.AppendLine("<tr >");
            strTemplate.AppendLine("<td class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Maroon;'><span style='border-bottom:1px solid silver;'>Referals / Treatment reports of other institution</span></td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:navy;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_REFERAL"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("<tr style=''>");
            strTemplate.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["NAC_REFDET"].ToString().Trim()) + "</td>");
            strTemplate.AppendLine("</tr>");
            strTemplate.AppendLine("</table>");
            strTemplate.AppendLine("</td>");
            strTemplate.AppendLine("</tr>");
        }
          //<!--Created User-->
        strTemplate.AppendLine("<tr>");
          
        strTemplate.AppendLine("<td colspan=\"2\" class='TableData' style='text-align:left;width:50%;font-weight:bold;font-size:12px;color:Black;'><span style='border-bottom:1px solid silver;'>Entered User</span>");
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td colspan=\"4\" style='vertical-align:middle;width:20%;text-align:left;'>");
        
        // The stored user name is printed after a red colon in the four-column cell; a null value
        // shows a plain ": --".
        if (dtInitialAssessment.Rows[0]["USER_NAME"] != DBNull.Value)
        {
            string strUSER_NAME = "<font color='red'>&nbsp;:  </font> &nbsp;<font weight= 'bold'>" + HttpUtility.HtmlEncode(dtInitialAssessment.Rows[0]["USER_NAME"].ToString().Trim()) + " </font>";
            strTemplate.AppendLine(strUSER_NAME);
        }
        else
        {
            strTemplate.AppendLine(": --");
        }
        strTemplate.AppendLine("</td>");
        strTemplate.AppendLine("<td></td>");
        strTemplate.AppendLine("</tr>");
        // Closes the main grid table, which was opened before the Ambulatory Status row. It sits
        // inside the rows check, so the table tags only appear when an assessment row exists.
        strTemplate.AppendLine("</table>");
    }
    // The div is closed outside the rows check, so it pairs with the div opened in either summary
    // branch, whether or not an assessment row was found.
    strTemplate.AppendLine("</div>");
    // The collected HTML replaces [DetailsLink]. This must come after HospitalInformation and the
    // other replacements have already run on formContent.
    formContent = formContent.Replace("[DetailsLink]", strTemplate.ToString());

   


    // Assigning InnerHtml is the only visible output of the method, and it happens only when no
    // earlier step has thrown.
    PatientRecordDiv.InnerHtml = formContent;
    }
    catch (Exception ex)
    {
        // The exception is logged with the method name obtained by reflection, its message, the
        // raw request URL and the exception object itself. Nothing is rethrown, so the caller
        // returns normally while PatientRecordDiv keeps whatever content it had before.
        GenFunction objGenFun = new GenFunction();
        objGenFun.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
    }

    }
    
    
}
