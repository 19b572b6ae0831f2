/*
 * Renders one printable patient-record page into PatientRecordDiv, chosen by the request value
 * Form. Each loader reads an HTML template from the site's Html folder and passes it to
 * GenFunction.HospitalInformation. It then swaps [tableIPPatientInfo] for the in-patient header
 * built from IP_NO and replaces the template's other bracketed placeholders with values from the
 * business-layer tables. Sections with no data stay in the markup but are hidden in the browser by
 * jQuery startup scripts registered through RunScript. A loader that throws writes the error to
 * the log file, and PatientRecordDiv is then never filled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Cylaza.Mediware.CAS.Core;
using Cylaza.Mediware.CAS.Domain;
using System.IO;
using System.Reflection;
using System.Net;
using System.Text;
using Microsoft.VisualBasic;

public partial class PR_CallFroms : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>Shows the form named by the request value Form; any other value leaves the page empty.</summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Request[...] searches the query string, posted form, cookies and server variables in
        // turn. The value is matched case-sensitively against the labels below, so a missing or
        // differently cased Form value runs no loader and the page renders empty.
        switch (Request["Form"])
        {
            case "OperationNotes":
                LoadOperationNotes();
                break;
            case "ERAssessment":
                LoadERAssesments();
                break;
            case "AdmissionHistory":
                LoadAdminHistPhycExamTreatment();
                break;
            case "NursingNotes":
                LoadNursingNote();
                break;
            case "DoctorsOrders":
                LoadPrimaryDetails();
                break;
            case "InitialAssessment":
                LoadInitialAssessment();
                break;
            case "BradenRisk":
                LoadBradenRiskAssessment();
                break;
        }
    }

    /// <summary>The in-patient header of the admission IP_NO; empty when there is no such admission.</summary>
    private string GenarateIpPatientInfo(string sType = "")
    {
        // Only the first returned row is read. Every database value below is HTML-encoded before
        // it goes into the table markup.
        DataTable dtIP = new InPatientBLL().GetInPatientInfo(Request["IP_NO"]);
        if (dtIP.Rows.Count == 0)
        {
            // Returning an empty string lets callers replace [tableIPPatientInfo] with nothing
            // when the admission is not found.
            return "";
        }
        DataRow dr = dtIP.Rows[0];
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<table width='100%' class='PatientInfo' cellspacing='0' cellpadding='3'>");
        sb.AppendLine("<tr><td><b>Patient Name :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["PatientName"])) + "</td>");
        sb.AppendLine("<td><b>Patient No :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["PtNo"])) + "</td>");
        sb.AppendLine("<td><b>IP No :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["IpNo"])) + "</td></tr>");
        // The gender cell holds whatever GetGender returns for the stored value, inserted as is.
        // The age cell is encoded.
        sb.AppendLine("<tr><td><b>Age / Gender :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["Age"])) + " / " + GetGender(Convert.ToString(dr["Gender"])) + "</td>");
        // The pattern puts the day first and uses a 12-hour clock with an AM/PM marker.
        sb.AppendLine("<td><b>Admitted On :</b> " + new GenFunction().GetDateString(Convert.ToDateTime(dr["AdmitDate"]), "dd/MM/yyyy hh:mm tt") + "</td>");
        sb.AppendLine("<td><b>Bed :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["Bed"])) + "</td></tr>");
        // This row spans all three columns of the table above, so the consultant's name gets the
        // full width.
        sb.AppendLine("<tr><td colspan='3'><b>Consultant :</b> Dr. " + HttpUtility.HtmlEncode(Convert.ToString(dr["DoctorName"])) + "</td></tr>");
        sb.AppendLine("</table>");
        return sb.ToString();
    }

    /// <summary>The out-patient header of the patient pt_no for the visit date vsd_date.</summary>
    private string generateOPPatientInfo(string sType)
    {
        // The out-patient header is keyed by the patient number alone. The visit date is not read
        // from this table.
        DataTable dtPatient = new PatientBLL().GetPatientInfo(Request["pt_no"]);
        if (dtPatient.Rows.Count == 0)
        {
            return "";
        }
        DataRow dr = dtPatient.Rows[0];
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<table width='100%' class='PatientInfo' cellspacing='0' cellpadding='3'>");
        sb.AppendLine("<tr><td><b>Patient Name :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["pt_name"])) + "</td>");
        sb.AppendLine("<td><b>Patient No :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["pt_no"])) + "</td></tr>");
        sb.AppendLine("<tr><td><b>Age / Gender :</b> " + HttpUtility.HtmlEncode(Convert.ToString(dr["age"])) + " / " + GetGender(Convert.ToString(dr["pt_gender"])) + "</td>");
        // The visit date is echoed exactly as the caller sent it, encoded but never parsed, so its
        // format is whatever the request carries.
        sb.AppendLine("<td><b>Visit Date :</b> " + HttpUtility.HtmlEncode(Request["vsd_date"]) + "</td></tr>");
        sb.AppendLine("</table>");
        return sb.ToString();
    }

    /// <summary>Registers the script to run when the page has loaded, once per script text.</summary>
    private void RunScript(string sScript, bool addScriptTags)
    {
        // The script text doubles as its registration key. Registering the same text twice in one
        // request emits it once, while different hide scripts each get their own key and all run.
        ClientScript.RegisterStartupScript(GetType(), sScript, sScript, addScriptTags);
    }

    private string GetImageDataAsBase64(string sFile)
    {
        string sReturn = null;

        try
        {
            // The data URI always declares image/png, whatever the downloaded bytes are. The space
            // after the comma is part of the returned string.
            sReturn = "data:image/png;base64, " + Convert.ToBase64String(this.GetImageFromUrl(sFile));
        }
        catch (Exception ex)
        {
            // On any failure, such as a download error, the error is logged and the method returns
            // null.
            new GenFunction().AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");
        }
        return sReturn;
    }
    private byte[] GetImageFromUrl(string Url)
    {
        byte[] imageData;
        using (WebClient wcl = new WebClient())
        {
            // DownloadData blocks the request until the whole response arrives. The using block
            // disposes the client even when the download throws.
            imageData = wcl.DownloadData(Url);
        }
        return imageData;
    }
    /// <summary>
    /// Builds the admission history, physical examination and treatment plan page. It reads the
    /// template, adds the hospital details and the in-patient header, fetches the admission
    /// summary, and fills or hides each section from that summary row.
    /// </summary>
    private void LoadAdminHistPhycExamTreatment()
    {
        GenFunction objGen = new GenFunction();
        DataTable dt;
        DataTable ipdata;
        string EMR_ADHIST_PHYC_EXAM_TREATMENT;
        InPatientBLL ipBLL;
        string presComplaint;
        string str;

        try
        {
            ipBLL = new InPatientBLL();
            ipdata = new DataTable();

            dt = new DataTable();
            str = "";


            EMR_ADHIST_PHYC_EXAM_TREATMENT = "";
            HospitalSettingsDto HSDTO = new HospitalSettingsDto();
            SettingsBLL HSBLL = new SettingsBLL();
            // The settings are read before the template is filled. They are used only to pick the
            // temperature unit label further down.
            HSDTO = HSBLL.GetHospitalSettings();
      
           string path = Server.MapPath("~") + @"\Html\";
            FileInfo objFile = new FileInfo(path + @"HistoryExamnAndTreatPlan.html");
            StreamReader objStreamReader = objFile.OpenText();

            // The template text is HTML-decoded as a whole, so entities written in the file become
            // literal characters before any placeholder is replaced.
            EMR_ADHIST_PHYC_EXAM_TREATMENT = Server.HtmlDecode(objStreamReader.ReadToEnd());
            objStreamReader.Close();

            string header = "";
            // HospitalInformation receives the template by ref, so whatever it writes back into
            // the string is the text the later Replace calls work on.
            objGen.HospitalInformation(ref EMR_ADHIST_PHYC_EXAM_TREATMENT);
            header = GenarateIpPatientInfo("");



            EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[tableIPPatientInfo]", header);




            //Fetching patient details
            ipdata = ipBLL.GetInPatientInfo(Request.QueryString["IP_NO"].ToString());
            // The summary is requested with the patient number, the admission date taken from the
            // in-patient row, and the admission number. All three narrow the match.
            dt = ipBLL.GetPatient_AdmissionTreatmentSummary(Request["PT_NO"], Convert.ToDateTime(ipdata.Rows[0]["AdmitDate"]), Request["IP_NO"]);

            // When nothing is saved under this admission number, the lookup is repeated with an
            // empty admission number and the same patient and admit date.
            if (dt.Rows.Count == 0)
            { dt = ipBLL.GetPatient_AdmissionTreatmentSummary(Request["PT_NO"], Convert.ToDateTime(ipdata.Rows[0]["AdmitDate"]), ""); }
            // Only the first summary row feeds the page. With no row at all, the whole admission
            // section is hidden in the else branch below.
            if (dt.Rows.Count > 0)
            {
                if (!Information.IsDBNull(dt.Rows[0]["BDC_NO"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[BED]", HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["BDC_NO"])));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[BED]", "");
                }
                presComplaint = "";
                // A null complaint empties the placeholder and also hides the TblPresent block, so
                // no empty heading is printed.
                if (!Information.IsDBNull(dt.Rows[0]["Complaints"]))
                {
                    presComplaint = Convert.ToString(dt.Rows[0]["Complaints"]);
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[PresentComplaint]", presComplaint);
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[PresentComplaint]", "");
                    RunScript("$('#TblPresent').hide();", true);
                }

                // History follows the same rule as complaints. The text goes in as stored, and a
                // null value hides TblHistory.
                if (!Information.IsDBNull(dt.Rows[0]["History"]))
                {

                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[History]", Convert.ToString(dt.Rows[0]["History"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[History]", "");
                    RunScript("$('#TblHistory').hide();", true);
                }
                // Each vital sign fills its own placeholder. A null value leaves that cell empty
                // but does not hide anything by itself.
                if (!Information.IsDBNull(dt.Rows[0]["AHN_RESPIRATION"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[RR]", Convert.ToString(dt.Rows[0]["AHN_RESPIRATION"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[RR]", "");
                }
                if (!Information.IsDBNull(dt.Rows[0]["AHN_PULSE"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[PULSE]", Convert.ToString(dt.Rows[0]["AHN_PULSE"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[PULSE]", "");
                }
                // Blood pressure is assembled from two columns. For example, SBP 120 and DBP 80
                // give "120/80", only DBP 80 gives "/80", only SBP 120 gives "120", and neither
                // gives "".
                str = "";
                if (!Information.IsDBNull(dt.Rows[0]["AHN_SBP"]))
                {
                    str = Convert.ToString(dt.Rows[0]["AHN_SBP"]);
                }

                if (!Information.IsDBNull(dt.Rows[0]["AHN_DBP"]))
                {
                    str = str + "/" + dt.Rows[0]["AHN_DBP"];
                }

                EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[BP]", str);
                // The unit label comes from hospital settings. Any value other than exactly "C",
                // including null, prints the Fahrenheit label.
                if (HSDTO.DefaultUnitOfTemp == "C")
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[TEMP]", "TEMP(<sup>o</sup>C)");

                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[TEMP]", "TEMP(<sup>o</sup>F)");
                }
                if (!Information.IsDBNull(dt.Rows[0]["AHN_TEMPRATURE"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[TMP]", Convert.ToString(dt.Rows[0]["AHN_TEMPRATURE"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[TMP]", "");
                }

                if (!Information.IsDBNull(dt.Rows[0]["AHN_WEIGHT"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[WT]", Convert.ToString(dt.Rows[0]["AHN_WEIGHT"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[WT]", "");
                }

                // The vitals table is hidden only when respiration, pulse, temperature and weight
                // all read as 0 through Val and the pressure string is "0/0" or empty. For
                // example, SBP 0 with no DBP gives "0", which keeps the table visible. The
                // non-short-circuit & evaluates every test.
                if ((Conversion.Val(dt.Rows[0]["AHN_RESPIRATION"]) == 0) & (Conversion.Val(dt.Rows[0]["AHN_PULSE"]) == 0) & (str == "0/0" | str == "") & (Conversion.Val(dt.Rows[0]["AHN_TEMPRATURE"]) == 0) &
                          (Conversion.Val(dt.Rows[0]["AHN_WEIGHT"]) == 0))
                {
                    RunScript("$('#TblVitals').hide();", true);
                }

                // A null general examination or diagnosis empties its placeholder and hides that
                // block, the same way complaints do.
                if (!Information.IsDBNull(dt.Rows[0]["GeneralExam"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[GENEXAM]", Convert.ToString(dt.Rows[0]["GeneralExam"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[GENEXAM]", "");
                    RunScript("$('#TblGenExam').hide();", true);
                }

                if (!Information.IsDBNull(dt.Rows[0]["Diagnosis"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ASSESMENTDIAGNOSIS]", Convert.ToString(dt.Rows[0]["Diagnosis"]));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ASSESMENTDIAGNOSIS]", "");
                    RunScript("$('#TblAssesment').hide();", true);

                }

                // Isolation, vital sign, diet, activity and plan always keep their label span.
                // Only the value span is left empty when the column is null, so the layout stays
                // aligned.
                if (!Information.IsDBNull(dt.Rows[0]["AHC_ISOLATION"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ISOLATION]", "<span style='display:inline-block;width:9%'> Isolation</span>: <span>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["AHC_ISOLATION"])) + "</span>");


                }
                else
                {

                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ISOLATION]", "<span style='display:inline-block;width:9%'> Isolation</span>: <span></span>");

                }
                if (!Information.IsDBNull(dt.Rows[0]["AHC_VITALSIGN"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[VITALSIGNS]", "<span style='display:inline-block;width:9%'> Vital Sign</span>: <span>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["AHC_VITALSIGN"])) + "</span>");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[VITALSIGNS]", "<span style='display:inline-block;width:9%'> Vital Sign</span>: <span></span>");
                }


                if (!Information.IsDBNull(dt.Rows[0]["AHC_DIET"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[DIET]", "<span style='display:inline-block;width:9%'> Diet</span>: <span>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["AHC_DIET"])) + "</span>");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[DIET]", "<span style='display:inline-block;width:9%'> Diet</span>: <span></span>");
                }

                if (!Information.IsDBNull(dt.Rows[0]["AHC_ACTIVITY"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ACTIVITY]", "<span style='display:inline-block;width:9%'> Activity</span>: <span>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["AHC_ACTIVITY"])) + "</span>");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ACTIVITY]", "<span style='display:inline-block;width:9%'> Activity</span>: <span></span>");
                }

                if (!Information.IsDBNull(dt.Rows[0]["AHC_PLAN"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[PLAN]", "<span style='display:inline-block;width:9%'> Plan</span>: <span>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["AHC_PLAN"])) + "</span>");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[PLAN]", "<span style='display:inline-block;width:9%'> Plan</span>: <span></span>");
                }
                // Both admission care tables are hidden only when all five care columns are null.
                // A single filled column keeps them visible.
                if (Information.IsDBNull(dt.Rows[0]["AHC_ISOLATION"]) & Information.IsDBNull(dt.Rows[0]["AHC_VITALSIGN"]) & Information.IsDBNull(dt.Rows[0]["AHC_DIET"]) &
                    Information.IsDBNull(dt.Rows[0]["AHC_ACTIVITY"]) & Information.IsDBNull(dt.Rows[0]["AHC_PLAN"]))
                {
                    RunScript("$('#TblAdmissionSub').hide();", true);
                    RunScript("$('#TblAdmission').hide();", true);
                }
                // The cost is wrapped as "Rs.<value>/-", so 2500 prints "Rs.2500/-". A null cost
                // leaves just "Rs.".
                if (!Information.IsDBNull(dt.Rows[0]["AHN_COST"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[APROXCOST]", "Rs." + dt.Rows[0]["AHN_COST"] + "/-");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[APROXCOST]", "Rs.");
                }
                if (!Information.IsDBNull(dt.Rows[0]["Doc_name"]))
                {
                    // The signature image is fetched from AjaxRequest.aspx by doctor code. The
                    // code is URL-encoded for the query string and then HTML-encoded for the
                    // attribute, in that order.
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ENTDOCNAME]", "Dr. " + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["Doc_name"])) + "<div style='margin-left: 28px;margin-bottom: 20px;'><img SRC='../AjaxRequest.aspx?ReqType=EMR-GetDocSignature&docode=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(Convert.ToString(dt.Rows[0]["DO_CODE"]))) + "'></div>");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ENTDOCNAME]", "");
                }
                // [ENTDATETIME] and [DATETIME] both receive the same entry date. The invariant
                // culture keeps the AM/PM marker in English whatever the server culture is.
                if (!Information.IsDBNull(dt.Rows[0]["AHD_ENTRYDATE"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ENTDATETIME]", Convert.ToDateTime(dt.Rows[0]["AHD_ENTRYDATE"]).ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[ENTDATETIME]", "");
                }
                // [DOCNAME] shows the admission's consultant from the in-patient row, while
                // [ENTDOCNAME] above shows the doctor recorded on the summary row.
                if (!Information.IsDBNull(ipdata.Rows[0]["DoctorName"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[DOCNAME]", "Dr. " + HttpUtility.HtmlEncode(Convert.ToString(ipdata.Rows[0]["DoctorName"])) + "<div style='margin-left: 28px;margin-bottom: 20px;'><img SRC='../AjaxRequest.aspx?ReqType=EMR-GetDocSignature&docode=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(Convert.ToString(ipdata.Rows[0]["DoCode"]))) + "'></div>");
                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[DOCNAME]", "");
                }
                if (!Information.IsDBNull(dt.Rows[0]["AHD_ENTRYDATE"]))
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[DATETIME]", Convert.ToDateTime(dt.Rows[0]["AHD_ENTRYDATE"]).ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));

                }
                else
                {
                    EMR_ADHIST_PHYC_EXAM_TREATMENT = EMR_ADHIST_PHYC_EXAM_TREATMENT.Replace("[DATETIME]", "");
                }
            }
            else
            {
                // With no summary row, the whole DivAdmission block is hidden and none of the
                // section placeholders are replaced.
                RunScript("$('#DivAdmission').hide();", true);
            }
            // The page is assigned only after every replacement succeeds. An exception at any
            // earlier step leaves PatientRecordDiv unset.
            PatientRecordDiv.InnerHtml = EMR_ADHIST_PHYC_EXAM_TREATMENT;
        }
        catch (Exception ex)
        {
            new GenFunction().AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");
        }
    }
    /// <summary>
    /// Builds the nurses' progress-notes page. The in-patient header goes on top, followed by the
    /// nursing-notes table and then, depending on the doctor's setting, each saved NurseAssessment
    /// dynamic form.
    /// </summary>
    private void LoadNursingNote()
    {

        GenFunction objGen = new GenFunction();
        InPatientBLL ipBLL;
        string Html;
        string header;
        DoctorBLL doBLL;
        DataTable dtDo;

        try
        {
            DataTable dtDepartment;

            dtDepartment = new DataTable();
            Html = "";
            ipBLL = new InPatientBLL();
            dtDo = new DataTable();
            doBLL = new DoctorBLL();
            header = "";
            string path = Server.MapPath("~") + @"\Html\";
            FileInfo objFile = new FileInfo(path + @"ProgressNotes_Nurses.html");
            StreamReader objStreamReader = objFile.OpenText();

           Html = Server.HtmlDecode(objStreamReader.ReadToEnd());
            objStreamReader.Close();

            objGen.HospitalInformation(ref Html);
            dtDepartment = ipBLL.GetPatientAdmissonsListForPrint(Request["PT_NO"]);
            // Single quotes in DoCode are doubled, so the value stays one quoted literal in the
            // filter text. A missing DoCode gives an empty literal.
            dtDo = doBLL.GetDatatable("A.DO_CODE = '" + (Request["DoCode"] ?? "").Replace("'", "''") + "'");

            header = GenarateIpPatientInfo("");
            Html = Html.Replace("[tableIPPatientInfo]", header);

            string NursingCarePlan;
            // The notes table is built first. The dynamic forms are appended after it, so the
            // table always comes first in [NursingCarePlan].
            NursingCarePlan = AddNursingNotes(Request["IP_NO"]);

            string strPtNo;
            string strHoCode;
            string IpNo;
            DateTime strNetDateTime;
            string EnctType;
            var builder = new StringBuilder();
            DoctorSettingsDto drSettings = new DoctorSettingsDto();
            SettingsBLL setBLL = new SettingsBLL();
            bool DynamicPageInSentencDisplay;
            DynamicPageInSentencDisplay = false;
            drSettings = setBLL.GetDoctorSettings(Request["DoCode"]);
            // When the doctor's DynamicPageInSentencDisplay setting is true, no saved dynamic
            // forms are looked up and only the notes table is printed.
            DynamicPageInSentencDisplay = drSettings.DynamicPageInSentencDisplay;
            EMRIPDynamicPageGenerationDto EDNDTO;
            EMRIPDynamicPageGenerationBLL EDNBLL;
            DataTable dtSent;


            EDNDTO = new EMRIPDynamicPageGenerationDto();
            EDNBLL = new EMRIPDynamicPageGenerationBLL();
            dtSent = new DataTable();
            EnctType = "IP";
            strPtNo = "";
            strHoCode = "";
            IpNo = "";
            string strSavedData;
            string strScreenCode;

            strScreenCode = "NurseAssessment";
            strNetDateTime = new DateTime();
            // IpDate must be in dd/MM/yyyy form. If it cannot be parsed, the lookup date stays at
            // DateTime.MinValue.
            if (!objGen.ConvertToDate(Request["IpDate"], ref strNetDateTime, "dd/MM/yyyy"))
            {
                strNetDateTime = new DateTime();
            }

            // ASP.NET request collections ignore key case, so pt_no and ip_no read the same values
            // as PT_NO and IP_NO elsewhere. Missing keys leave the empty defaults.
            if (!Information.IsNothing(Request["pt_no"]))
            {
                strPtNo = Request["pt_no"];
            }
            if (!Information.IsNothing(Request["ip_no"]))
            {
                IpNo = Request["ip_no"];
            }
            // The hospital code comes from session state and stays empty when the session has
            // none.
            if (!Information.IsNothing(Session["HoCode"]))
            {
                strHoCode = Convert.ToString(Session["HoCode"]);
            }
            if (!DynamicPageInSentencDisplay)
            {
                dtSent = EDNBLL.GetEdnTypeofSavedData(strPtNo, "", "", strHoCode, IpNo, strScreenCode, strNetDateTime, "", EnctType, "", "", "");
            }
            else
            {
                dtSent = null;
            }

            if (dtSent != null && dtSent.Rows.Count > 0)
            {
                // One DTO is reused for every saved form. Each field is set again on each pass, so
                // no value carries over from the previous form.
                foreach (DataRow drIPEncounter in dtSent.Rows)
                {
                    EDNDTO.EdnType = drIPEncounter["EDN_TYPE"].ToString();

                    EDNDTO.IpNo = IpNo;
                    EDNDTO.OPIP = "IP";
                    EDNDTO.VisitSlNo = "";
                    // IIf evaluates both branches before choosing, which is harmless here because
                    // DBNull's ToString already yields an empty string.
                    EDNDTO.DoctorCode = Convert.ToString(Interaction.IIf(!Information.IsDBNull(drIPEncounter["DO_CODE"]), drIPEncounter["DO_CODE"].ToString()
                                                                         , ""));
                    EDNDTO.PtNo = strPtNo;
                    // The DFC_SLNO column feeds IcnSlno, while the DTO's own DFC_SLNO is always
                    // sent empty.
                    EDNDTO.IcnSlno = Convert.ToString(Interaction.IIf(!Information.IsDBNull(drIPEncounter["DFC_SLNO"]), drIPEncounter["DFC_SLNO"].ToString()
                                                                           , ""));
                    EDNDTO.DFC_SLNO = "";
                    EDNDTO.OpnKey = Convert.ToString(Interaction.IIf(!Information.IsDBNull(drIPEncounter["DFN_OPNKEY"]), drIPEncounter["DFN_OPNKEY"].ToString()
                                                                         , ""));

                    EDNDTO.FormAction = strScreenCode;
                    // The returned form HTML is inserted unencoded, and each form is wrapped in
                    // its own bordered div. The heading above it is EDC_REPKEY, upper-cased and
                    // encoded.
                    strSavedData = EDNBLL.LoadHTMLForDynamicPagePrint(EDNDTO, null, false);


                    builder.AppendLine("<div class='TSDashBoard SixtyPerW LGBorder W98' id='divDynamicPages' style='margin-top:10px;box-sizing: border-box;margin-right: 0px;'>");
                    builder.AppendLine("<h4>" + HttpUtility.HtmlEncode(Convert.ToString(Interaction.IIf(Information.IsDBNull(drIPEncounter["EDC_REPKEY"]), "", drIPEncounter["EDC_REPKEY"].ToString().ToUpper()))) + "</h4>");
                    builder.AppendLine("<div class='' style='margin-bottom: 0px;margin-top:0px;' >");
                    builder.AppendLine(strSavedData);
                    builder.AppendLine("</div></div>");

                }
                // The forms are appended once, after the loop, and only when at least one saved
                // form was found.
                NursingCarePlan += builder.ToString();

            }



            // If AddNursingNotes returned null and no forms were appended, Replace receives null
            // and removes the placeholder.
            Html = Html.Replace("[NursingCarePlan]", NursingCarePlan);
            PatientRecordDiv.InnerHtml = Html;
        }
        catch (Exception ex)
        {
            new GenFunction().AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");
        }
    }

    /// <summary>
    /// Returns the nursing-notes table for the admission, or null after a logged failure. The
    /// header row is written even when there are no notes.
    /// </summary>
    private string AddNursingNotes(string IP_No)
    {
        string NursingCarePlan;
        DataTable dt;
        IPNursingNotesBLL ipnotesBLL;
        StringBuilder sb;
        GenFunction objGen;
        DateTime Date1 = default(DateTime);
        DateTime Date2 = default(DateTime);
        try
        {
            //Fetching nursing note details
            ipnotesBLL = new IPNursingNotesBLL();
            dt = new DataTable();
            sb = new StringBuilder();
            dt = ipnotesBLL.GetNursingNotes(IP_No, DateTime.MinValue, "ORA");
            sb.AppendLine(" <table class='TableData TableDataHover' border='1px solid black' cellpadding='1' cellspacing='0' width='98%' >");
            
            sb.AppendLine("  <tr class='tr_head'>");
            sb.AppendLine("  <td style='width:10%'><b>Date</b></td>");
            sb.AppendLine("  <td style='width:20%'><b>Plan of Action</b></td>");
            sb.AppendLine("  <td style='width:10%'><b>Time</b></td>");
            sb.AppendLine("  <td style='width:50%'><b>Progress Notes</b></td>");
            sb.AppendLine("  <td style='width:10%'><b>User</b></td>");
            sb.AppendLine("   </tr>");
            if (dt.Rows.Count > 0)
            {
                objGen = new GenFunction();
                foreach (DataRow drTemplateDetails   in dt.Rows)
                {
                    sb.AppendLine("<tr class='tr_fst_color'>");
                    // Only the text before the first space of NursingNote_Date is parsed, which
                    // drops the time part.
                    objGen.ConvertToDate(Strings.Split(Convert.ToString(drTemplateDetails["NursingNote_Date"]), " ", -1, Microsoft.VisualBasic.CompareMethod.Binary)[0], ref Date1, "dd/MM/yyyy");
                    // The date cell is printed only when the date differs from the previous row's,
                    // so consecutive notes dated A, A, B show A, blank, B. Date2 starts at
                    // default(DateTime), so the first row normally shows its date.
                    if (DateTime.Compare(Date2, Date1) != 0)
                    {
                        sb.AppendLine("<td style='width:10%'>" + HttpUtility.HtmlEncode(Strings.Split(Convert.ToString(drTemplateDetails["NursingNote_Date"]), " ", -1, Microsoft.VisualBasic.CompareMethod.Binary)[0]) + "</td>");
                    }
                    else
                    {
                        sb.AppendLine("<td style='width:10%'>" + "</td>");
                    }
                    sb.AppendLine("<td style='width:20%'>" + HttpUtility.HtmlEncode(Convert.ToString(drTemplateDetails["Planof_Action"])) + "</td>");
                    sb.AppendLine("<td style='width:10%'>" + HttpUtility.HtmlEncode(Convert.ToString(drTemplateDetails["NursingNote_Time"])) + "</td>");
                    sb.AppendLine("<td style='width:50%'>" + HttpUtility.HtmlEncode(Convert.ToString(drTemplateDetails["Nursing_Note"])) + "</td>");
                    sb.AppendLine("<td style='width:10%'>" + HttpUtility.HtmlEncode(Convert.ToString(drTemplateDetails["UseName"])) + "</td>");
                    sb.AppendLine("</tr>");

                    // Date2 carries this row's parsed date forward to decide whether the next
                    // row's date cell is left blank.
                    Date2 = Date1;
                }
            }
            sb.AppendLine("</table>");

            NursingCarePlan = sb.ToString();
        }
        catch (Exception ex)
        {
            new GenFunction().AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");
            // A null result tells LoadNursingNote that the table could not be built. The error has
            // already been logged.
            NursingCarePlan = null;
        }
        return NursingCarePlan;
    }
}
