/*
 * Builds the doctor's orders view for one inpatient admission. It reads the DoctorsOrders.htm
 * template, fills in the patient and hospital details, then adds one block for each consultation
 * listed for the IP_NO in the query string, newest first. Each block lists lab investigations
 * grouped by request date and procedure, free-text other investigations, medicine requests under
 * "ADVICE", and other advice. The markup replaces the [DetailsLink] placeholder and becomes the
 * inner HTML of PatientRecordDiv. Any exception is logged and swallowed.
 */
using System.Data;
using System;
using System.Xml.XPath;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services.Protocols;
using Microsoft.VisualBasic;
using Cylaza.Mediware.CAS.Core;
using Cylaza.Mediware.CAS.Domain;


public partial class PR_CallFroms : System.Web.UI.Page
{
    /// <summary>
    /// Takes no arguments and reads IP_NO from the request. If that key is absent, Request returns
    /// null, the ToString call throws, and the catch logs it.
    /// </summary>
    public void LoadPrimaryDetailsOLD()
    {
        GenFunction objGenFunction = new GenFunction();
        DataTable dtMedicineRqst;
        string DoctorsOrdersTemplatecontent;
        // Declared outside the consultation loop and never reset, so investigation serial numbers
        // carry on across consultations: with 3 lab rows in the first and 2 in the second, the
        // second shows 4 and 5.
        int Sl = 0;
        // Starts at DateTime.MinValue and is shared by the investigation and medicine loops of
        // every consultation. A date row is written only when reqdate differs from the last date
        // printed anywhere above, so a date already printed gets no new row.
        DateTime ConsltDate = default(DateTime);
        string PatientInfo =  "";
        try
        {
            dtMedicineRqst = new DataTable();

            // MapPath("~") gives the application root on disk. If Html\DoctorsOrders.htm is
            // missing, OpenText throws and the page is left as it was.
            string xMappath =  Server.MapPath("~") + "\\Html\\";
            System.IO.FileInfo TestFile = new System.IO.FileInfo(xMappath + "DoctorsOrders.htm");
            System.IO.StreamReader srTemplateContent = TestFile.OpenText();


            // The template is HTML-decoded before any placeholder is replaced, so entity-encoded
            // markup in the file becomes real tags.
            DoctorsOrdersTemplatecontent = Server.HtmlDecode(srTemplateContent.ReadToEnd());
            srTemplateContent.Close();


            // The patient table goes in first. HospitalInformation then gets the whole template by
            // ref and writes its result back into the same string.
            PatientInfo = GenarateIpPatientInfo("");
            DoctorsOrdersTemplatecontent = DoctorsOrdersTemplatecontent.Replace("[tableIPPatientInfo]", PatientInfo);
            objGenFunction.HospitalInformation(ref DoctorsOrdersTemplatecontent, "");





            DataTable objDT = new DataTable();
            DataView objDV = new DataView();
            IPConsultBLL objConsult = new IPConsultBLL();
            StringBuilder sb = new StringBuilder();
            objDV = new DataView();
            // Each returned row must carry VSD_DATE, DOC_NAME and OPN_KEY, which the loop below
            // reads by name.
            objDT = objConsult.EMR_IPAdmitList(Request["IP_NO"].ToString(), "", "", 0);


            objDV = objDT.DefaultView;
            // The loop below enumerates a copy of the sorted view, so the newest consultation
            // comes first.
            objDV.Sort = "VSD_DATE desc";
            sb.AppendLine("<div  style=''>");
            // With no admission rows, only the outer div is written, so [DetailsLink] becomes an
            // empty wrapper.
            if (objDT.Rows.Count > 0)
            {


                int Count = 0;
                foreach (DataRow dr in objDV.ToTable().Rows)
                {

                    Count = Count + 1;


                    sb.AppendLine("<div style='float:left;width:100%;margin-bottom:10px;'>");
                    sb.AppendLine("<table width='100%' border='0' class='SlipClass' align='left' cellspacing='0' cellpadding='5' style='Margin-bottom:0px;'><tr>");
                    // The consultation date is shown on a 12-hour clock with AM/PM, next to the
                    // encoded doctor name.
                    sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + objGenFunction.GetDateString(Convert.ToDateTime(dr["VSD_DATE"]), "dd/MM/yyyy hh:mm:ss tt") + "</td>");
                    sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + "Dr. " + Server.HtmlEncode(Convert.ToString(dr["DOC_NAME"])) + "</td>");
                    sb.AppendLine("</tr></table>");
                    sb.AppendLine("</div>");
                    sb.AppendLine("<br>");
                    IPInvestigationBLL objLoadConDet;
                    IPConsultDto objIPConsDTO;
                    objLoadConDet = new IPInvestigationBLL();
                    objIPConsDTO = new IPConsultDto();

                    DataTable dtInvstDtl = new DataTable();

                    string currProcName = "";
                    // Only LAB investigations for this consultation's OPN_KEY are loaded.
                    // GetIPConsultation supplies the free-text other-investigation and
                    // other-advice fields used further down.
                    dtInvstDtl = (DataTable)objLoadConDet.LoadInvestigations(Convert.ToInt64(dr["OPN_KEY"]), Cylaza.Mediware.CAS.Core.InvestigationDto.InvestigationType.LAB);
                    objIPConsDTO = objConsult.GetIPConsultation(Convert.ToInt64(dr["OPN_KEY"]));
                    // The header here and the closing tag after the loop test the same row count.
                    // Rows are therefore written only inside an opened table, and the loop runs
                    // zero times when the table is empty.
                    if (dtInvstDtl.Rows.Count > 0)
                    {
                        sb.AppendLine("<h4 style='background-color: #F8F8F8;color: rgb(27, 25, 27);font-weight: bold;width:100%;float:left;text-align:left;margin:0px;'>Investigations</h4>");
                        sb.AppendLine("<table class='TableData' style='width:100%;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<th class='TableHead' align='left' style='width:5px;'>Sl#</th>");
                        sb.AppendLine("<th class='TableHead' align='left;'  style='text-align:left;' >Description</th>");
                        sb.AppendLine("<th class='TableHead' align='left' style='' >Remarks</th>");
                        sb.AppendLine("</tr>");

                    }
                    // An empty filter returns every row, sorted by PROCNAME. The grouping relies
                    // on this sort, because a procedure row appears only when the name changes:
                    // rows A, A, B give one A row and one B row.
                    DataRow[] drInvstPrpCollt = dtInvstDtl.Select("", "PROCNAME Asc");
                    for (int i = 0; i < drInvstPrpCollt.Length; i++)
                    {
                        DataRow dr1 = drInvstPrpCollt[i];



                        // The date check runs before the procedure check, so when both change the
                        // date row comes first. Rows are sorted only by procedure, so dates can
                        // interleave and the same date can appear more than once.
                        if (Convert.ToDateTime(dr1["reqdate"]) != ConsltDate)
                        {
                            ConsltDate = Convert.ToDateTime(dr1["reqdate"]);
                            sb.AppendLine("<tr>");
                            sb.AppendLine("<td class='TableData' style='color:#0063C7;font-weight:bold;text-align:left;padding:10px;' colspan='4' >" + Server.HtmlEncode(Convert.ToString(dr1["reqdate"])) + "</td>");
                            sb.AppendLine("</tr>");
                        }

                        // currProcName is declared inside the consultation loop, so it resets for
                        // each consultation. The first procedure of each consultation gets a
                        // heading row unless its name is empty, which matches the initial value.
                        if (Convert.ToString(dr1["PROCNAME"]) != currProcName)
                        {
                            currProcName = Convert.ToString(dr1["PROCNAME"]);
                            sb.AppendLine("<tr>");
                            sb.AppendLine("<td class='TableData' style='color:#0063C7;font-weight:bold;text-align:left;padding:10px;' colspan='4' >" + Server.HtmlEncode(Convert.ToString(dr1["PROCNAME"])) + "</td>");
                            sb.AppendLine("</tr>");
                        }

                        Sl = Sl + 1;
                        sb.AppendLine("<tr>");

                        sb.AppendLine("<td class='TableData'>" + Sl + "</td>");
                        // ProperCase capitalises the first letter of each word, so "SERUM UREA"
                        // becomes "Serum Urea". The conversion happens before encoding.
                        sb.AppendLine("<td class='TableData' style='text-align:left;'>" + Server.HtmlEncode(Strings.StrConv(Convert.ToString(dr1["Description"]), VbStrConv.ProperCase, 0)) + "</td>");
                        sb.AppendLine("<td class='TableData'>" + (Information.IsDBNull(dr1["Remarks"]) ? "" : Server.HtmlEncode(Convert.ToString(dr1["Remarks"]))) + "</td>");
                        sb.AppendLine("</tr>");
                    }
                    if (dtInvstDtl.Rows.Count > 0)
                    {
                        sb.AppendLine("</table>");
                    }
                    // Any non-empty value is shown, even whitespace only. Other advice, further
                    // down, is trimmed before its test.
                    if (objIPConsDTO.IPOthrInvestigation.Length > 0)
                    {
                        sb.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableData' style='width:50%;font-weight:bold;font-size:12px;color:Maroon;border-bottom:1px solid silver;'>Other&nbsp;Investigations&nbsp;:&nbsp;</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:Maroon;'>" + Server.HtmlEncode(objIPConsDTO.IPOthrInvestigation) + "</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("</table>");
                    }



                    //Medicine Request


                    Cylaza.Mediware.CAS.Domain.IPMedicineRequestBLL objLoadMedicineRQst;

                    objLoadMedicineRQst = new Cylaza.Mediware.CAS.Domain.IPMedicineRequestBLL();

                    int SlMedicine = 0;
                    double iDosage = 0;


                    dtMedicineRqst = new DataTable();
                    // Val reads the leading number of the key. A zero, negative or non-numeric
                    // OPN_KEY skips the medicine lookup.
                    if (Conversion.Val(dr["OPN_KEY"]) > 0)
                    {
                        dtMedicineRqst = objLoadMedicineRQst.GetMedicineRequest(Convert.ToString(dr["OPN_KEY"]), "", false);
                    }

                    // dtMedicineRqst starts empty for each consultation, so a skipped lookup shows
                    // no medicines of the previous one.
                    if (dtMedicineRqst != null && dtMedicineRqst.Rows.Count > 0)
                    {
                        sb.AppendLine("<h4 style='background-color: #F8F8F8;color: rgb(27, 25, 27);font-weight: bold;width:100%;float:left;text-align:left;margin:0px;'>ADVICE</h4>");
                        sb.AppendLine("<table class='TableData FS11 TableDataHover' style='width: 100%;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableHead'>Sl#</td>");
                        sb.AppendLine("<td class='TableHead' style='text-align:left;'>Medicine</td>");
                        sb.AppendLine("<td class='TableHead'>Dosage</td>");
                        sb.AppendLine("<td class='TableHead'>Days</td>");
                        sb.AppendLine("<td class='TableHead'>Qty</td>");
                        sb.AppendLine("<td class='TableHead'>Status</td>");
                        sb.AppendLine("</tr>");

                        // Unlike Sl, the medicine serial number restarts at 1 for each
                        // consultation.
                        SlMedicine = 0;
                        foreach (DataRow dr2 in dtMedicineRqst.Rows)
                        {

                            // This loop uses the same ConsltDate as the investigation loop. A
                            // medicine request dated the same as the last printed investigation
                            // date therefore gets no date row of its own.
                            if (Convert.ToDateTime(dr2["reqdate"]) != ConsltDate)
                            {
                                ConsltDate = Convert.ToDateTime(dr2["reqdate"]);
                                sb.AppendLine("<tr>");
                                sb.AppendLine("<td class='TableData' style='color:#0063C7;font-weight:bold;text-align:left;padding:10px;' colspan='4' >" + Server.HtmlEncode(Convert.ToString(dr2["reqdate"])) + "</td>");
                                sb.AppendLine("</tr>");
                            }

                            SlMedicine = SlMedicine + 1;

                            // Val takes the leading numeric part, so "1.5 tab" shows as 1.5, and a
                            // null dosage shows as 0.
                            if (!Information.IsDBNull(dr2["Dosage"]))
                            {
                                iDosage = Conversion.Val(dr2["Dosage"]);
                            }
                            else
                            {
                                iDosage = 0;
                            }
                            sb.AppendLine("<tr>");
                            sb.AppendLine("<td class='TableData'>" + SlMedicine + "</td>");
                            sb.AppendLine("<td class='TableData' style='text-align:left;'>" + Server.HtmlEncode(Strings.StrConv(Convert.ToString(dr2["GenericName"]), VbStrConv.ProperCase, 0)) + " (" + Server.HtmlEncode(Strings.StrConv(Convert.ToString(dr2["MedicineName"]), VbStrConv.ProperCase, 0)) + ")</td>");
                            sb.AppendLine("<td class='TableData' style='text-align:center'>" + (iDosage) + " </td>");

                            // When PeriodType is "T" and Period is 0, only PeriodTypeDesc goes in
                            // the Days cell. Otherwise the cell joins Period and PeriodTypeDesc
                            // with a space, so 5 and "Days" give "5 Days". Null parts become empty
                            // strings.
                            if ((((!Information.IsDBNull(dr2["PeriodType"])) && (Convert.ToString(dr2["PeriodType"]) == "T")) ? true : false) && (((!Information.IsDBNull(dr2["Period"])) && (Convert.ToDouble(dr2["Period"]) == 0)) ? true : false))
                            {
                                sb.AppendLine("<td class='TableData'>" + (Information.IsDBNull(dr2["PeriodTypeDesc"]) ? "" : Server.HtmlEncode(Convert.ToString(dr2["PeriodTypeDesc"]))) + "</td>");
                            }
                            else
                            {
                                sb.AppendLine("<td class='TableData'>" + (Information.IsDBNull(dr2["Period"]) ? "" : Server.HtmlEncode(Convert.ToString(dr2["Period"]))) + " " + (Information.IsDBNull(dr2["PeriodTypeDesc"]) ? "" : Server.HtmlEncode(Convert.ToString(dr2["PeriodTypeDesc"]))) + "</td>");
                            }


                            // A null quantity or remark gives an empty cell. The Remarks value
                            // fills the Status column.
                            sb.AppendLine("<td class='TableData' style='text-align:center'>" + (Information.IsDBNull(dr2["Total_Qty"]) ? "" : Server.HtmlEncode(Convert.ToString(dr2["Total_Qty"]))) + "</td>");
                            sb.AppendLine("<td class='TableData'>" + (Information.IsDBNull(dr2["Remarks"]) ? "" : Server.HtmlEncode(Convert.ToString(dr2["Remarks"]))) + "</td>");
                            sb.AppendLine("</tr>");
                        }

                        sb.AppendLine("</table>");

                    }

                    // The advice is trimmed before the length test and before display, so
                    // whitespace-only advice adds no table.
                    if (objIPConsDTO.IPOthrAdvice.Trim().Length > 0)
                    {
                        sb.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableData' style='width:50%;font-weight:bold;font-size:12px;color:Maroon;background-color:rgb(250, 250, 250);text-align:left;border-bottom:1px solid silver;'>Other&nbsp;Advices&nbsp;</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:Maroon;'>" + Server.HtmlEncode(objIPConsDTO.IPOthrAdvice.Trim()) + "</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("</table>");
                    }
                }


            }
            sb.AppendLine(" </div>");


            // The div is set only after the whole document is built, so a failure partway through
            // leaves PatientRecordDiv as it was.
            DoctorsOrdersTemplatecontent = DoctorsOrdersTemplatecontent.Replace("[DetailsLink]", sb.ToString());
            PatientRecordDiv.InnerHtml = DoctorsOrdersTemplatecontent;


        }
        catch (Exception ex)
        {
            GenFunction obj = objGenFunction;


            // The log entry records the method name, the exception message and the raw URL. The
            // exception is not rethrown, so the caller sees no error.
            obj.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");

        }
    }
}
