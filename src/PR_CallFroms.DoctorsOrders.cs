/*
 * Builds a printable doctors' orders page for one inpatient from an HTML template. The patient
 * info and hospital header are filled in first. Then each visit row from EMR_IPAdmitList, newest
 * VSD_DATE first, adds its investigations, other investigations, medicine advice and other advice
 * to one StringBuilder. That markup replaces the [DetailsLink] placeholder, and the finished page
 * becomes PatientRecordDiv's inner HTML. A per-visit flag makes the date and doctor banner appear
 * once, before whichever section comes first. procdate and procDateDone are shared by both row
 * loops and across visits, and any exception is only logged.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq;
public partial class PR_CallFroms : System.Web.UI.Page
{
    public void LoadPrimaryDetails()
    {
        // Supplies date formatting, date parsing, the hospital header and exception logging for
        // the whole method.
        GenFunction objGenfunction = new GenFunction();
        // The template is read from the application root's Html folder. A missing file throws into
        // the catch block, so nothing is rendered.
        System.IO.FileInfo tempFile;
        System.IO.StreamReader objReader;
        string ssReadText;
        bool first;
        // Reassigned for every visit before use. This keeps one visit's medicine rows from
        // carrying into a later visit.
        DataTable dt_Med = new DataTable();
        string ssTemp = "";
        string Ssitemgrpheader = "";
        // The investigation serial number is never reset inside the visit loop. Numbering
        // continues across visits: if the first visit lists 3 investigations, the next visit's
        // first row shows 4.
        int serial = 0;
        // procdate and procDateDone hold the last request time printed as a date subheading. Both
        // loops read and write them, so a subheading is skipped whenever a row's time equals the
        // last one printed, even in an earlier section or visit.
        DateTime procdate = default(DateTime);
        DateTime procDateDone = default(DateTime);
        try
        {
            tempFile = new System.IO.FileInfo(Server.MapPath("~") + "\\Html\\" + "DoctorsOrders.htm");
            objReader = tempFile.OpenText();
            // The whole template is HTML-decoded before any placeholder is replaced. Values
            // inserted afterwards are therefore not decoded.
            ssReadText = Server.HtmlDecode(objReader.ReadToEnd());
            objReader.Close();
            //Patient Details
            ssTemp = GenarateIpPatientInfo();
            // The [tableIPPatientInfo] marker in the template receives the patient block built by
            // GenarateIpPatientInfo.
            ssReadText = ssReadText.Replace("[tableIPPatientInfo]", ssTemp);

            //Hospital Header
            objGenfunction.HospitalInformation(ref ssReadText);
            #region "Out/Inpatient Prescriptions/Investigations"
            var objBLL = new Cylaza.Mediware.CAS.Domain.IPConsultBLL();

            DataTable tempdt = new DataTable();
            StringBuilder sb = new StringBuilder();
            double LogSLNO = 0;
            DataView dvLog = new DataView();
            // SLNO is optional: an absent value has length 0 and leaves LogSLNO at 0.
            // Conversion.Val reads only the leading number, so "12abc" gives 12 and non-numeric
            // text gives 0.
            if (Strings.Len(Request["SLNO"]) > 0)
            {
                LogSLNO = Conversion.Val(Request["SLNO"]);
            }
            // Request["IP_NO"] must be present. Without it, ToString throws, the exception is
            // logged, and the page div is left unset.
            tempdt = objBLL.EMR_IPAdmitList(Request["IP_NO"].ToString(), "", "", LogSLNO);
            // CopyToDataTable throws on an empty row sequence, so the newest-first copy is made
            // only when there are rows.
            if (tempdt.Rows.Count > 0)
            {
                tempdt = DataTableExtensions.CopyToDataTable(tempdt.Select("", "VSD_DATE desc"));
            }
            dvLog = tempdt.DefaultView;
            dvLog.Sort = "VSD_DATE desc";
            // Wrapper div around all visit sections. It is closed after the loop, even when there
            // are no visits.
            sb.AppendLine("<div  style=''>");
            if (tempdt.Rows.Count > 0)
            {
                int count = 0;
                // Each row is one visit. Its OPN_KEY drives the investigation and medicine
                // lookups, and its VSD_DATE and DOC_NAME feed the banner.
                foreach (DataRow infus in tempdt.Rows)
                {
                    count += 1;
                    // Reset for every visit so the date and doctor banner is written once per
                    // visit, before whichever section appears first.
                    first = false;
                    //Investigations
                    var investigations = new Cylaza.Mediware.CAS.Domain.IPInvestigationBLL();
                    
                    DataTable tempdt1 = new DataTable();
                    // itemGroup starts empty for each visit, so the first investigation row of a
                    // visit always gets a group heading.
                    string itemGroup = null;
                    string otherInv = "";
                    itemGroup = "";
                    // Investigations for this visit's OPN_KEY, filtered by the DoCode request
                    // value.
                    tempdt1 = (DataTable)investigations.LoadInvestigationsDisplay(Conversions.ToLong(infus["OPN_KEY"]), Cylaza.Mediware.CAS.Core.InvestigationDto.InvestigationType.Investigation, null, null, null, Request["DoCode"]);
                    if (tempdt1.Rows.Count > 0)
                    {
                        // Other investigations text is read only from the first investigation row.
                        // A visit with no investigation rows never shows that block.
                        otherInv = Conversions.ToString(Interaction.IIf(Information.IsDBNull(tempdt1.Rows[0]["OTHRINVESTIGATION"]), "", tempdt1.Rows[0]["OTHRINVESTIGATION"]));
                        // The banner writes the visit date as dd/MM/yyyy and "Dr. " plus the
                        // HTML-encoded doctor name.
                        if (!first)
                        {

                            sb.AppendLine("<div style='float:left;width:100%;margin-bottom:10px;'>");
                            sb.AppendLine("<table width='100%' border='0' class='SlipClass' align='left' cellspacing='0' cellpadding='5' style='Margin-bottom:0px;'><tr>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + objGenfunction.GetDateString(Conversions.ToDate(infus["VSD_DATE"]), "dd/MM/yyyy") + "</td>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + ("Dr. " + HttpUtility.HtmlEncode(Convert.ToString(infus["DOC_NAME"]))) + "</td>");
                            sb.AppendLine("</tr></table>");
                            sb.AppendLine("</div>");
                            sb.AppendLine("<br>");
                            first = true;
                        }
                        // The heading and table are opened only when rows exist. They are closed
                        // under the same condition further down, so the tags stay balanced.
                        sb.AppendLine("<h4 style='background-color: #F8F8F8;color: rgb(27, 25, 27);font-weight: bold;width:100%;float:left;text-align:left;margin:0px;'>INVESTIGATIONS</h4>");
                        sb.AppendLine("<table  class='TableData FS11 TableDataHover' style='width:100%;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<th class='TableHead' align='left' style='width:5px;'>Sl#</th>");
                        sb.AppendLine("<th class='TableHead' align='left;'  style='text-align:left;' >Description</th>");
                        sb.AppendLine("<th class='TableHead' align='left' style='' >Remarks</th>");
                        sb.AppendLine("</tr>");
                    }
                    // Sorting by PROCNAME first keeps each group together, so its heading prints
                    // once. Inside a group, rows run newest request first.
                    foreach (DataRow ro in tempdt1.Select("", "PROCNAME Asc,REQDATE desc"))
                    {
                        // procdate takes the row's request time, as the medicine loop below does
                        // with procDateDone. A null ReqDate keeps the previous row's value, so that
                        // row joins the earlier date group.
                        if (!Information.IsDBNull(ro["ReqDate"]))
                        {
                            objGenfunction.ConvertToDate(Conversions.ToString(ro["ReqDate"]), ref procdate, "dd/MM/yyyy hh:mm:ss tt");
                        }
                        // The date row is written only when the request time differs from the
                        // last one shown.
                        if (DateTime.Compare(procdate, procDateDone) != 0)
                        {
                            procDateDone = procdate;
                            sb.AppendLine("<tr>");
                            if (!Information.IsDBNull(ro["ReqDate"]))
                            {
                                sb.AppendLine("<td class='TableData' style='font-weight:bold;text-align:left;padding:10px;' colspan='4' ><u>" + objGenfunction.GetDateString(Conversions.ToDate(ro["ReqDate"]), "dd/MM/yyyy hh:mm:ss tt") + "</u></td>");
                            }
                            else
                            {
                                sb.AppendLine("<td class='TableData' style='font-weight:bold;text-align:left;padding:10px;' colspan='4' ><u>\"</u></td>");
                            }
                            sb.AppendLine("</tr>");
                        }
                        // A new group heading is written whenever PROCNAME changes from the
                        // previous row's value.
                        if (Operators.ConditionalCompareObjectNotEqual(ro["PROCNAME"], itemGroup, false))
                        {
                            itemGroup = Conversions.ToString(ro["PROCNAME"]);
                            sb.AppendLine("<tr>");
                            // Two codes get fixed headings: PROCEDURE shows as INVESTIGATIVE
                            // PROCEDURE and TREATMENT as TREATMENT PROCEDURE. Any other PROCNAME
                            // is shown as it is.
                            if (Operators.ConditionalCompareObjectEqual(ro["PROCNAME"], "PROCEDURE", false))
                            {
                                Ssitemgrpheader = "INVESTIGATIVE PROCEDURE";
                            }
                            else if (Operators.ConditionalCompareObjectEqual(ro["PROCNAME"], "TREATMENT", false))
                            {
                                Ssitemgrpheader = "TREATMENT PROCEDURE";
                            }
                            else
                            {
                                Ssitemgrpheader = Conversions.ToString(ro["PROCNAME"]);
                            }
                            sb.AppendLine("<td class='TableData' style='color:#0063C7;font-weight:bold;text-align:left;padding:5px;' colspan='4' >" + HttpUtility.HtmlEncode(Ssitemgrpheader) + "</td>");
                            sb.AppendLine("</tr>");
                        }
                        serial += 1;
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableData'>" + serial + "</td>");
                        // The description is changed to proper case, so "CBC TEST" shows as "Cbc
                        // Test", then HTML-encoded. A null Remarks becomes an empty cell.
                        sb.AppendLine("<td class='TableData' style='text-align:left;'>" + HttpUtility.HtmlEncode(Strings.StrConv(Conversions.ToString(ro["Description"]), Microsoft.VisualBasic.VbStrConv.ProperCase)) + "</td>");
                        sb.AppendLine("<td style='word-break: break-word;' class='TableData'>" + HttpUtility.HtmlEncode(Convert.ToString(Interaction.IIf(Information.IsDBNull(ro["Remarks"]), "", ro["Remarks"]))) + "</td>");
                        sb.AppendLine("</tr>");
                    }
                    // Closes the table opened only when investigation rows existed.
                    if (tempdt1.Rows.Count > 0)
                    {
                        sb.AppendLine("</table>");
                    }
                    // Other investigations get their own maroon block. The banner is written first
                    // if no investigation table has already emitted it.
                    if (otherInv.Length > 0)
                    {
                        if (!first)
                        {
                            sb.AppendLine("<div style='float:left;width:100%;margin-bottom:10px;'>");
                            sb.AppendLine("<table width='100%' border='0' class='' align='left' cellspacing='0' cellpadding='5' style='Margin-bottom:0px;'><tr>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + objGenfunction.GetDateString(Conversions.ToDate(infus["VSD_DATE"]), "dd/MM/yyyy") + "</td>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + ("Dr. " + HttpUtility.HtmlEncode(Convert.ToString(infus["DOC_NAME"]))) + "</td>");
                            sb.AppendLine("</tr></table>");
                            sb.AppendLine("</div>");
                            sb.AppendLine("<br>");
                            first = true;
                        }
                        sb.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableData' style='width:50%;font-weight:bold;font-size:12px;color:Maroon;border-bottom:1px solid silver;text-align: left;'>Other&nbsp;Investigations&nbsp;:&nbsp;</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:Maroon;word-break: break-word;'>" + HttpUtility.HtmlEncode(otherInv) + "</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("</table>");

                    }
                    //Med
                    var med = new Cylaza.Mediware.CAS.Domain.IPMedicineRequestBLL();

                    // Supplies LoadMultiDosage, the per-item dose schedules used when a medicine
                    // row has several frequencies.
                    var objRespiratory = new Cylaza.Mediware.CAS.Domain.IPPrescriptionBLL();
                    long TempSerial =0;
                    double dosage = 0;
                    string medstatus1 = "";
                    DataTable datatableMedPeriod = new DataTable();
                    // Other advice text is reset for each visit. Only the medicine lookup below
                    // fills it, so a visit without medicine rows shows no advice block.
                    string ssPrsNt = "";


                    // Medicines are fetched only for a positive OPN_KEY. Otherwise dt_Med stays
                    // empty, so no previous visit's medicines are shown again.
                    dt_Med = new DataTable();
                    if (Conversion.Val(infus["OPN_KEY"]) > 0)
                    {
                        // Medicine rows and multi-dose schedules are both fetched for this visit.
                        // The schedules are keyed by OPN_KEY and the inpatient number.
                        dt_Med = med.GetMedicineRequestDisplay(Conversions.ToString(infus["OPN_KEY"]), "");
                        datatableMedPeriod = objRespiratory.LoadMultiDosage(Conversions.ToLong(infus["OPN_KEY"]), Request["IP_NO"]);
                        if (dt_Med.Rows.Count > 0)
                        {
                            // Re-sorted newest request first. The guard is needed because
                            // CopyToDataTable throws on an empty selection.
                            dt_Med = DataTableExtensions.CopyToDataTable(dt_Med.Select("", "REQDATE desc"));
                        }
                    }


                    if (dt_Med != null && dt_Med.Rows.Count > 0)
                    {
                        // ADVICE comes from the first row after sorting, which is the newest
                        // request. A null value gives an empty string.
                        if (Information.IsDBNull(dt_Med.Rows[0]["ADVICE"]))
                        {
                            ssPrsNt = "";
                        }
                        else
                        {
                            ssPrsNt = Conversions.ToString(dt_Med.Rows[0]["ADVICE"]);
                        }
                        if (!first)
                        {
                            sb.AppendLine("<div style='float:left;width:100%;margin-bottom:10px;'>");
                            sb.AppendLine("<table width='100%' border='0' class='SlipClass' align='left' cellspacing='0' cellpadding='5' style='Margin-bottom:0px;'><tr>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + objGenfunction.GetDateString(Conversions.ToDate(infus["VSD_DATE"]), "dd/MM/yyyy") + "</td>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + ("Dr. " + HttpUtility.HtmlEncode(Convert.ToString(infus["DOC_NAME"]))) + "</td>");
                            sb.AppendLine("</tr></table>");
                            sb.AppendLine("</div>");
                            sb.AppendLine("<br>");
                            first = true;
                        }
                        // The medicine table has nine columns: serial, medicine, dosage,
                        // frequency, route, period, remarks, total quantity and status.
                        sb.AppendLine("<h4 style='background-color: #F8F8F8;color: rgb(27, 25, 27);font-weight: bold;width:100%;float:left;text-align:left;margin:0px;'>ADVICE</h4>");
                        sb.AppendLine("<table class='TableData FS11 TableDataHover' style='width: 100%;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableHead'>Sl#</td>");
                        sb.AppendLine("<td class='TableHead' style='text-align:left;'>Medicine</td>");
                        sb.AppendLine("<td class='TableHead'>Dosage</td>");
                        sb.AppendLine("<td class='TableHead'>Frequency</td>");
                        sb.AppendLine("<td class='TableHead' style='text-align:left;'>Route</td>");
                        sb.AppendLine("<td class='TableHead' style='text-align:left;'>Period</td>");
                        sb.AppendLine("<td class='TableHead' style='text-align:left;'>Remarks</td>");
                        sb.AppendLine("<td class='TableHead' title='Total Quantity'>Tot Qty</td>");
                        sb.AppendLine("<td class='TableHead'>Status</td>");
                        sb.AppendLine("</tr>");
                        // Medicine serials restart at 1 for each visit, unlike the investigation
                        // serial.
                        TempSerial = 0;
                        foreach (DataRow tmpRow in dt_Med.Select("", "REQDATE desc"))
                        {
                            if (!Information.IsDBNull(tmpRow["ReqDate"]))
                            {
                               // Here the loop parses into procDateDone and compares against
                               // procdate, the reverse of the investigation loop. For example,
                               // investigations printed 10/01 09:00, then a medicine at 10/01
                               // 11:00 differs, so it gets a subheading and procdate becomes
                               // 11:00.
                               objGenfunction.ConvertToDate(Conversions.ToString(tmpRow["ReqDate"]), ref procDateDone, "dd/MM/yyyy hh:mm:ss tt");
                            }
                            if (DateTime.Compare(procDateDone, procdate) != 0)
                            {
                                procdate = procDateDone;
                                sb.AppendLine("<tr>");
                                if (!Information.IsDBNull(tmpRow["ReqDate"]))
                                    sb.AppendLine("<td class='TableData' style='font-weight:bold;text-align:left;padding:10px;' colspan='6' ><u>" + objGenfunction.GetDateString(Conversions.ToDate(tmpRow["ReqDate"]), "dd/MM/yyyy hh:mm:ss tt") + "</u></td>");
                                else
                                    sb.AppendLine("<td class='TableData' style='font-weight:bold;text-align:left;padding:10px;' colspan='6' ><u>\"</u></td>");
                                sb.AppendLine("</tr>");
                            }
                            TempSerial += 1;
                            // A null Dosage shows as 0, and non-numeric text also gives 0 through
                            // Conversion.Val.
                            if (!Information.IsDBNull(tmpRow["Dosage"]))
                            {
                                dosage = Conversion.Val(tmpRow["Dosage"]);
                            }
                            else
                            {
                                dosage = 0;
                            }
                            sb.AppendLine("<tr>");
                            sb.AppendLine("<td class='TableData'>" + Conversions.ToString(TempSerial) + "</td>");
                            // Each medicine is shown as its generic name, in proper case, followed
                            // by the medicine name in parentheses.
                            sb.AppendLine("<td class='TableData' style='text-align:left;'>" + HttpUtility.HtmlEncode(Strings.StrConv(Conversions.ToString(tmpRow["GenericName"]), Microsoft.VisualBasic.VbStrConv.ProperCase)) + " (" + HttpUtility.HtmlEncode(Strings.StrConv(Conversions.ToString(tmpRow["MedicineName"]), Microsoft.VisualBasic.VbStrConv.ProperCase)) + ")" + "</td>");
                            // The "true" test is a case-sensitive text comparison. Any other value
                            // takes the single-frequency branch.
                            if (Operators.ConditionalCompareObjectEqual(tmpRow["MultipleFreq"], "true", false))
                            {
                                string tempdose = "";
                                string temp = "";
                                bool dosechckflg = true;

                                // This item's dose schedule rows are picked from the multi-dosage
                                // table by ItemCode.
                                DataRow[] rows = datatableMedPeriod.Select(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("ItemCode='", tmpRow["ItemCode"]), "'")), "");

                                foreach (DataRow row in rows)
                                {
                                    // Each schedule line is HTML-encoded, then joined with an
                                    // unencoded line break. For example, "Morning 5Days" and
                                    // "Night 5Days" stack in one cell.
                                    temp = temp + HttpUtility.HtmlEncode(Convert.ToString(row["mutidosagedesc"]) + " " + Convert.ToString(row["period"]) + Convert.ToString(row["periodtype"])) + "</br>  ";
                                    tempdose = tempdose + HttpUtility.HtmlEncode(Convert.ToString(row["dose"])) + "</br>  ";

                                    // If any schedule dose is zero, negative or non-numeric, the
                                    // stacked doses are dropped and the single Dosage value is
                                    // shown. Doses 1 and 0.5 show both; doses 1 and 0 show Dosage.
                                    // When no schedule row matches, the flag stays true and the
                                    // dosage cell is empty.
                                    if (Conversion.Val(row["dose"]) <= 0)
                                    {
                                        dosechckflg = false;
                                    }
                                }
                                if (dosechckflg == true)
                                {
                                    sb.AppendLine("<td class='TableData' style='text-align:center'>" + tempdose + " </td>");
                                }
                                else
                                {
                                    sb.AppendLine("<td class='TableData' style='text-align:center'>" + Conversions.ToString(dosage) + " </td>");
                                }
                                sb.AppendLine("<td class='TableData'>" + temp + "</td>");
                            }
                            else
                            {
                                sb.AppendLine("<td class='TableData' style='text-align:center'>" + Conversions.ToString(dosage) + " </td>");
                                // Single-frequency rows show the Frequency column directly, and
                                // null becomes empty.
                                sb.AppendLine("<td class='TableData'>" + HttpUtility.HtmlEncode(Conversions.ToString(Interaction.IIf(Information.IsDBNull(tmpRow["Frequency"]), "", tmpRow["Frequency"].ToString()))) + "</td>");
                            }
                            sb.AppendLine("<td class='TableData' style='text-align:left;'>" + HttpUtility.HtmlEncode(Conversions.ToString(Interaction.IIf(Information.IsDBNull(tmpRow["Route"]), "", tmpRow["Route"]))) + "</td>");


                            // A PeriodType of "T" with a Period of 0 shows only PeriodTypeDesc.
                            // Any other case shows Period, a space, then PeriodTypeDesc, so 5 and
                            // "Days" become "5 Days".
                            if (!Information.IsDBNull(tmpRow["PeriodType"]) && Conversions.ToBoolean(Operators.CompareObjectEqual(tmpRow["PeriodType"], "T", false)) && !Information.IsDBNull(tmpRow["Period"]) && Operators.ConditionalCompareObjectEqual(tmpRow["Period"], 0, false))
                            {

                                sb.AppendLine("<td class='TableData' style='text-align:left;'>" + HttpUtility.HtmlEncode(Conversions.ToString(Interaction.IIf(Information.IsDBNull(tmpRow["PeriodTypeDesc"]), "", tmpRow["PeriodTypeDesc"]))) + "</td>");
                            }
                            else
                            {

                                sb.AppendLine("<td class='TableData' style='text-align:left;'>" + HttpUtility.HtmlEncode(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Interaction.IIf(Information.IsDBNull(tmpRow["Period"]), "", tmpRow["Period"]), " "), Interaction.IIf(Information.IsDBNull(tmpRow["PeriodTypeDesc"]), "", tmpRow["PeriodTypeDesc"])))) + "</td>");
                                
                            }
                            sb.AppendLine("<td class='TableData' style='text-align:left;'>" + HttpUtility.HtmlEncode(Conversions.ToString(Interaction.IIf(Information.IsDBNull(tmpRow["Remarks"]), "", tmpRow["Remarks"]))) + "</td>");
                            // Total quantity is right-aligned, and a null shows as an empty cell.
                            sb.AppendLine("<td class='TableData' style='text-align:Right'>" + HttpUtility.HtmlEncode(Conversions.ToString(Interaction.IIf(Information.IsDBNull(tmpRow["Total_Qty"]), "", tmpRow["Total_Qty"]))) + "</td>");
                            // ADV_STATUS codes 1 to 5 map to labels. Each row's label starts empty,
                            // so any other code shows a blank status.
                            medstatus1 = "";
                            if (Operators.ConditionalCompareObjectEqual(tmpRow["ADV_STATUS"], 1, false))
                            {
                                medstatus1 = "Stop";
                            }
                            else if (Operators.ConditionalCompareObjectEqual(tmpRow["ADV_STATUS"], 2, false))
                            {
                                medstatus1 = "Continue";
                            }
                            else if (Operators.ConditionalCompareObjectEqual(tmpRow["ADV_STATUS"], 3, false))
                            {
                                medstatus1 = "Stop After Course";
                            }
                            else if (Operators.ConditionalCompareObjectEqual(tmpRow["ADV_STATUS"], 4, false))
                            {
                                medstatus1 = "Stat & Continue";
                            }
                            else if (Operators.ConditionalCompareObjectEqual(tmpRow["ADV_STATUS"], 5, false))
                            {
                                medstatus1 = "Stat";
                            }

                            // The status label is written unencoded. It is always one of the fixed
                            // strings above, or empty.
                            sb.AppendLine("<td class='TableData'>" + medstatus1 + "</td>");
                            sb.AppendLine("</tr>");

                        }
                        sb.AppendLine("</table>");
                    }
                    // The trimmed advice block is shown only when text remains after trimming. The
                    // banner is added first if no earlier section of this visit wrote it.
                    if (ssPrsNt.Trim().Length > 0)
                    {
                        if (!first)
                        {
                            sb.AppendLine("<div style='float:left;width:100%;margin-bottom:10px;'>");
                            sb.AppendLine("<table width='100%' border='0' class='SlipClass' align='left' cellspacing='0' cellpadding='5' style='Margin-bottom:0px;'><tr>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + objGenfunction.GetDateString(Conversions.ToDate(infus["VSD_DATE"]), "dd/MM/yyyy") + "</td>");
                            sb.AppendLine("<td style='text-align:left;width:40%;font-weight:bold;font-size:12px;border-bottom:1px dashed  gray;color:#0063C7;'>" + ("Dr. " + HttpUtility.HtmlEncode(Convert.ToString(infus["DOC_NAME"]))) + "</td>");
                            sb.AppendLine("</tr></table>");
                            sb.AppendLine("</div>");
                            sb.AppendLine("<br>");
                            first = true;
                        }
                        sb.AppendLine("<table style='width:100%;margin-top:10px;margin-bottom:10px;'>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td class='TableData' style='width:50%;font-weight:bold;font-size:12px;color:Maroon;background-color:rgb(250, 250, 250);text-align:left;border-bottom:1px solid silver;'>Other&nbsp;Advice :&nbsp;</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td colspan='2' class='TableData' style='width:50%;font-weight:bold;font-size:12px;text-align:left;color:Maroon;word-break: break-word;'>" + HttpUtility.HtmlEncode(ssPrsNt.Trim()) + "</td>");
                        sb.AppendLine("</tr>");
                        sb.AppendLine("</table>");
                    }
                }
            }
            // Closes the wrapper div opened before the visit loop.
            sb.AppendLine(" </div>");
            // The built visit sections replace the [DetailsLink] marker. The completed page is
            // then assigned to the div in one step.
            ssReadText = ssReadText.Replace("[DetailsLink]", sb.ToString());
            PatientRecordDiv.InnerHtml = ssReadText;
            #endregion

        }
        catch (Exception ex)
        {
            // The log entry records the method name, the exception message and the raw request
            // URL. The page shows no error text.
            objGenfunction.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex);


        }
    }
}
