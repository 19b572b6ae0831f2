/*
 * Builds a Braden risk assessment report for the inpatient named by the IP_NO request value and
 * shows it in PatientRecordDiv. It reads a shared HTML template from disk, fills its placeholders
 * with a title, patient details, hospital details and an optional line of additional patient
 * fields, then builds one large table. The table covers the five newest assessment dates, with
 * three shift columns per date. Its rows hold Braden category scores, turn and position entries,
 * and nursing intervention scores, each fetched from InPatientBLL per patient, date, shift and
 * category. Any exception is logged and the page gets no report.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using Microsoft.VisualBasic;
using Cylaza.Mediware.CAS.Core;
using Cylaza.Mediware.CAS.Domain;
using System.Text;
public partial class PR_CallFroms : System.Web.UI.Page
{
    /// <summary>
    /// Called from elsewhere in the page class. It works only through side effects: it reads
    /// Request["IP_NO"] and the template file, makes many data-layer calls, and sets
    /// PatientRecordDiv.InnerHtml only after the whole string is built. If any step throws, the div
    /// keeps whatever it held before. The failure is written to the log file and is not rethrown.
    /// </summary>
    public void LoadBradenRiskAssessment()
    {
        // Declared outside the try block but assigned only inside it. The catch block never reads
        // it.
        DataTable dtipadditionalinfor;
        try
        {
            InPatientBLL InPatientBLLobject = new InPatientBLL();
            DataTable dtbradendates = new DataTable();
            dtipadditionalinfor = new DataTable();
            StringBuilder DetailsLink = new StringBuilder();
            GenFunction gf = new GenFunction();

            string page2HTML;
            page2HTML = "";
            
            // Server.MapPath("~") gives the application root folder, so the template is expected
            // at Html\AssessmentCommon.htm under that root. If the file is missing, OpenText
            // throws and the catch block logs the error.
            string strFilePath = Server.MapPath("~") + "\\" + @"Html\";

            FileInfo f = new FileInfo(strFilePath + "AssessmentCommon.htm");
            StreamReader reader = f.OpenText();
            // The template text is HTML-decoded before use, so entity-encoded markup in the file
            // becomes live markup. The literal placeholders such as [Title_Head] and [DetailsLink]
            // must survive this decode for the Replace calls below to find them.
            page2HTML = Server.HtmlDecode(reader.ReadToEnd());
            reader.Close();

            string tempText = "";
      
            tempText = "<table width='100%' border='0' class='HeadStyle' align='center' cellspacing='0' cellpadding='5'><tbody><tr>";
            tempText += "<td class='HeadStyle' style='text-align: center;' width='100%'>";
            tempText += "<strong>Braden Risk Assessment</strong>";
            tempText += " </td></tr></tbody></table>";
            // Replace substitutes every occurrence of the placeholder. If the template lacks
            // [Title_Head], the page simply has no title and no error is raised. The same holds
            // for each placeholder filled below.
            page2HTML = page2HTML.Replace("[Title_Head]", tempText);


            tempText = "";
            // The patient-info block comes from a page method that is passed an empty string. Its
            // result is inserted without further encoding, so that method decides what is escaped.
            tempText = GenarateIpPatientInfo("");
            page2HTML = page2HTML.Replace("[tableIPPatientInfo]", tempText);

            // The whole page string is passed by reference so this helper can rewrite it in place.
            // It runs after the patient-info replacement and before the additional-info
            // replacement, so it sees the template with those earlier placeholders already filled.
            gf.HospitalInformation(ref page2HTML, "");
            // Request["IP_NO"] is passed here as is, while the later calls trim it first. A
            // missing IP_NO is caught here only if this method rejects null. Otherwise it first
            // fails at the Trim call before the dates lookup.
            dtipadditionalinfor = InPatientBLLobject.GetInPatientADDITIONALInfo(Request["IP_NO"]);

            string additionalInfo = "";
            // Only the first row is read. Each of the five fields is added only when it is neither
            // DBNull nor blank after trimming, and its value is HTML-encoded. Each added field
            // ends with " | ", so the last one leaves a separator that is removed below.
            if (dtipadditionalinfor.Rows.Count > 0)
            {

                // IsDBNull guards the ToString call. A DBNull would otherwise become an empty
                // string and be caught by the length test anyway, so the two checks together skip
                // both null and whitespace-only values.
                if (Information.IsDBNull(dtipadditionalinfor.Rows[0]["BloodGroup"]) == false)
                {
                    if (dtipadditionalinfor.Rows[0]["BloodGroup"].ToString().Trim().Length > 0)
                    {
                        additionalInfo = additionalInfo + "<span style='color:Navy;'>Blood Group : " + HttpUtility.HtmlEncode(dtipadditionalinfor.Rows[0]["BloodGroup"].ToString()) + "</span> | ";
                    }
                }
                if (Information.IsDBNull(dtipadditionalinfor.Rows[0]["Nationality"]) == false)
                {
                    if (dtipadditionalinfor.Rows[0]["Nationality"].ToString().Trim().Length > 0)
                    {
                        additionalInfo = additionalInfo + "<span style='color:Navy;'>Nationality : " + HttpUtility.HtmlEncode(dtipadditionalinfor.Rows[0]["Nationality"].ToString()) + "</span> | ";
                    }
                }
                if (Information.IsDBNull(dtipadditionalinfor.Rows[0]["MaritalStatus"]) == false)
                {
                    if (dtipadditionalinfor.Rows[0]["MaritalStatus"].ToString().Trim().Length > 0)
                    {
                        additionalInfo = additionalInfo + "<span style='color:Navy;'>Marital Status : " + HttpUtility.HtmlEncode(dtipadditionalinfor.Rows[0]["MaritalStatus"].ToString()) + "</span> | ";
                    }
                }
                if (Information.IsDBNull(dtipadditionalinfor.Rows[0]["Religion"]) == false)
                {
                    if (dtipadditionalinfor.Rows[0]["Religion"].ToString().Trim().Length > 0)
                    {
                        additionalInfo = additionalInfo + "<span style='color:Navy;'>Religion : " + HttpUtility.HtmlEncode(dtipadditionalinfor.Rows[0]["Religion"].ToString()) + "</span> | ";
                    }
                }
                if (Information.IsDBNull(dtipadditionalinfor.Rows[0]["Doctor"]) == false)
                {
                    if (dtipadditionalinfor.Rows[0]["Doctor"].ToString().Trim().Length > 0)
                    {
                        additionalInfo = additionalInfo + "<span style='color:#C71585;'>Consultant : " + HttpUtility.HtmlEncode(dtipadditionalinfor.Rows[0]["Doctor"].ToString()) + "</span> | ";
                    }
                }

                // Trim and then Right/Left remove the trailing " | ". Example: with only
                // BloodGroup set to "B+", the text ends "B+</span> | ". Trim turns that into
                // "B+</span> |", the last character is "|", and Left drops it, leaving "B+</span>
                // " with one trailing space. If no field qualified, the string stays empty and the
                // Right check does nothing.
                additionalInfo = additionalInfo.Trim();

                if (Strings.Right(additionalInfo, 1) == "|")
                {
                    additionalInfo = Strings.Left(additionalInfo, Strings.Len(additionalInfo) - 1);
                }
            }

            // When some additional info is present, the details wrapper is placed slightly lower
            // (top 45% instead of 40%), presumably to clear the extra line. In both branches the
            // placeholder is replaced, so it never reaches the browser. The div opened here is
            // closed at the very end whether or not any dates exist.
            if (additionalInfo.Trim().Length > 0)
            {
                page2HTML = page2HTML.Replace("[AdditionalInfo]", additionalInfo);
         
                DetailsLink.AppendLine("<div  style='width:80%; top: 45%;left: 10%;margin:auto;'>");
            }
            else
            {
                page2HTML = page2HTML.Replace("[AdditionalInfo]", "");
              
                DetailsLink.AppendLine("<div  style='width:80%; top: 40%;left: 10%;margin:auto; '>");
            }

            // A second InPatientBLL instance is used for all assessment queries. Every later call
            // repeats Request["IP_NO"].Trim(), so IP_NO must be non-null from here on.
            InPatientBLL BradenBLLobject = new InPatientBLL();
            DataView dv = new DataView();
            string wcolor = "";
                dtbradendates = BradenBLLobject.GetIPBARDENdates(Request["IP_NO"].Trim());
              
                // With no assessment dates, no table is written at all. DetailsLink then holds
                // only the opening and closing div, so the report shows just the header parts.
                if (dtbradendates.Rows.Count > 0)
                {
                    // The table has 17 columns: a serial column, a label column, then five date
                    // groups of three cells each. The colspan of 17 here and the colspan of 15 on
                    // the Score headers depend on that count. Changing the number of date groups
                    // or shifts means updating these spans too.
                    DetailsLink.AppendLine("<table cellpadding='2px' cellspacing=0 class='TableData' style='width:100%;'>");
                    DetailsLink.AppendLine("<tr>");
                        DetailsLink.AppendLine("<th class='TableHead' colspan=\"17\"  align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:1px solid silver;color:navy;padding:10px;font-weight:bold;'>");
                            DetailsLink.AppendLine("Braden Risk Assessment Check List");
                        DetailsLink.AppendLine("</th>");
                    DetailsLink.AppendLine("</tr>");
                    DetailsLink.AppendLine("<tr>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='left' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='left;'  style='text-align:left;background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >Date of Assessment</th>");

                        // The view is sorted newest first, so dv[0] is the latest date. Only the
                        // first five positions are used, so with seven dates the two oldest are
                        // never shown. dv.Table is the unfiltered source table, so its row count
                        // equals the number of rows in the view.
                        dv = dtbradendates.DefaultView;
                        dv.Sort = "BR_DATE desc";

                        // Each k is one date group, and its background colour is fixed by
                        // position, not by date. The same five-colour switch is repeated in every
                        // loop below, so column k keeps one colour down the whole table. Changing
                        // a colour means changing it in every switch and in the hard-coded Shift
                        // header cells.
                        for (int k = 0; k <= 4; k++)
                        {
                            wcolor = "";
                            switch (k) 
                            {
                               case 0:
                                   wcolor="#FFF0F5;";
                                
                               break;
                                case 1:
                                    wcolor = "#FFF9F2;";
                            
                               break;
                                case 2:
                                    wcolor = "#DDF6EF;";
                            
                               break;
                                case 3:
                                    wcolor = "#E8F0FA;";
                            
                               break;
                                case 4:
                                    wcolor = "#F4FBE8;";
                            
                               break;
                            }
                            // Positions past the last available date still emit three empty cells,
                            // so every row keeps exactly 17 cells. Example: with two dates, k = 0
                            // and 1 show dates, and k = 2, 3 and 4 emit 9 blank cells.
                            if (k <= (dv.Table.Rows.Count - 1))
                            {
                                // Convert.ToDateTime throws on a DBNull BR_DATE. This aborts the
                                // whole report into the catch block, not just this column.
                                DateTime bardendate = Convert.ToDateTime(dv[k]["BR_DATE"]);

                                // The date is split across the three shift columns of its group as
                                // day, month and two-digit year. For example, 7 March 2024 renders
                                // as "07", "03" and "24".
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + Strings.Format(bardendate, "dd") + "</th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + Strings.Format(bardendate, "MM") + "</th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + Strings.Format(bardendate, "yy") + "</th>");

                                
                            }
                            else
                            {
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                            }

                        }

                     DetailsLink.AppendLine("</tr>");

                     // The shift header row is fixed text in five colour groups of M, E and N. It
                     // must stay in the same colour order as the wcolor switches so each label
                     // sits over the matching data column.
                     DetailsLink.AppendLine("<tr>");
                     DetailsLink.AppendLine("<th class='TableHead'  align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                     DetailsLink.AppendLine("<th class='TableHead'  align='center;'  style='text-align:left;background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >Shift</th>");

                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF0F5;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF0F5;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E </th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF0F5;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");

                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF9F2;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF9F2;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF9F2;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");
                     
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#DDF6EF;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#DDF6EF;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#DDF6EF;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");
                     
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#E8F0FA;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#E8F0FA;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#E8F0FA;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");
                     
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#F4FBE8;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#F4FBE8;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#F4FBE8;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");

                     DetailsLink.AppendLine("</tr>");

                     DetailsLink.AppendLine("<tr>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='left' style='padding:5px;width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:#A0522D;'>Sl#</th>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='center'  style='background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:#A0522D;' >Category</th>");
                        // The Score header spans the 15 data cells of the five date groups.
                        DetailsLink.AppendLine("<th class='TableHead' colspan=\"15\" align='center' style='background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:#A0522D;' >Score</th>");
                    DetailsLink.AppendLine("</tr>");

            // Six Braden categories, numbered 1 to 6 in the serial column. The category text is
            // both displayed and passed as the lookup key for the score query. Editing the wording
            // changes what is queried, and a text that matches no stored record produces blank
            // cells.
            for (int nos = 0; nos <= 5; nos++)
            {
                DetailsLink.AppendLine("<tr>");

                string category = "";

                switch (nos)
                {
                    case 0:
                        category = "Sensory perception: Ability to respond meaningfully to pressure related discomfort";
                      break;

                    case 1:
                        category = "Mobility: Ability to change and maintain own position";
                      break;
                    case 2:
                        category = "Activity: Degree of physical activity";
                      break;
                    case 3:
                        category = "Moisture: Degree to which skin is exposed to moisture";
                      break;
                    case 4:
                        category = "Fraction Shear";
                      break;
                    case 5:
                        category = "Nutrition";
                      break;
                }

                // The serial number and category label are inserted without HTML encoding. That is
                // fine only because both come from the constant text in this method.
                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'>" + Convert.ToString(nos + 1) + "</th>");

                DetailsLink.AppendLine("<th class='TableHead'  align='left;'  style='text-align:left;background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >" + category + "</th>");
                // For each shown date, three separate queries are made, one per shift code M, E
                // and N. That is up to 6 categories × 5 dates × 3 shifts = 90 data-layer calls for
                // this section alone.
                for (int k = 0; k <= 4; k++)
                {
                    wcolor = "";
                    switch (k)
                    {
                        case 0:
                            wcolor = "#FFF0F5;";

                            break;
                        case 1:
                            wcolor = "#FFF9F2;";

                            break;
                        case 2:
                            wcolor = "#DDF6EF;";

                            break;
                        case 3:
                            wcolor = "#E8F0FA;";

                            break;
                        case 4:
                            wcolor = "#F4FBE8;";

                            break;
                    }
                    if (k <= (dv.Table.Rows.Count - 1))
                    {
                        DateTime bardendate = Convert.ToDateTime(dv[k]["BR_DATE"]);

                      
                        DataTable dtBRDencategoryScore = new DataTable();
                        // The last argument "BRN_DESC" differs per section ("TURNDESC",
                        // "NUR_DESC"). This section reads BRN_score from the first returned row
                        // and ignores any further rows. An empty result gives an empty cell rather
                        // than a zero.
                        dtBRDencategoryScore = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "M", category, "BRN_DESC");
                        if (dtBRDencategoryScore.Rows.Count > 0)
                        {
                            DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + HttpUtility.HtmlEncode(Convert.ToString(dtBRDencategoryScore.Rows[0]["BRN_score"])) + "</th>");
                        }
                        else
                        {
                            DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                           
                        }

                        // Each new DataTable is replaced at once by the query result, so only the
                        // returned table matters for the E and N lookups.
                        dtBRDencategoryScore = new DataTable();
                        dtBRDencategoryScore = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "E", category, "BRN_DESC");
                        if (dtBRDencategoryScore.Rows.Count > 0)
                        {
                            DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + HttpUtility.HtmlEncode(Convert.ToString(dtBRDencategoryScore.Rows[0]["BRN_score"])) + "</th>");
                        }
                        else
                        {
                            DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                        }

                        dtBRDencategoryScore = new DataTable();
                        dtBRDencategoryScore = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "N", category, "BRN_DESC");
                        if (dtBRDencategoryScore.Rows.Count > 0)
                        {
                            DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + HttpUtility.HtmlEncode(Convert.ToString(dtBRDencategoryScore.Rows[0]["BRN_score"])) + "</th>");
                        }
                        else
                        {
                            DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                        }


                    }
                    else
                    {
                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                    }

                }
                DetailsLink.AppendLine("</tr>");

            }

               
              
            // The second half of the same table starts here, reusing the 17-column layout. It
            // repeats the date and shift header rows so the nursing section reads on its own.
            DetailsLink.AppendLine("<tr>");
                        DetailsLink.AppendLine("<th class='TableHead' colspan=\"17\"  align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;padding:10px;font-weight:bold;'>");
                            DetailsLink.AppendLine("Nursing Intervention Check List");
                        DetailsLink.AppendLine("</th>");
                    DetailsLink.AppendLine("</tr>");
                    DetailsLink.AppendLine("<tr>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='left' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='left;'  style='text-align:left;background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >Date</th>");

                        // Re-sorting the same default view keeps dv in newest-first order. dv[k]
                        // therefore points to the same date in both halves of the table.
                        dv = dtbradendates.DefaultView;
                        dv.Sort = "BR_DATE desc";

                        for (int k = 0; k <= 4; k++)
                        {
                            wcolor = "";
                            switch (k) 
                            {
                               case 0:
                                   wcolor="#FFF0F5;";
                                
                               break;
                                case 1:
                                    wcolor = "#FFF9F2;";
                            
                               break;
                                case 2:
                                    wcolor = "#DDF6EF;";
                            
                               break;
                                case 3:
                                    wcolor = "#E8F0FA;";
                            
                               break;
                                case 4:
                                    wcolor = "#F4FBE8;";
                            
                               break;
                            }
                            if (k <= (dv.Table.Rows.Count - 1))
                            {
                                DateTime bardendate = Convert.ToDateTime(dv[k]["BR_DATE"]);

                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + Strings.Format(bardendate, "dd") + "</th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + Strings.Format(bardendate, "MM") + "</th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + Strings.Format(bardendate, "yy") + "</th>");

                                
                            }
                            else
                            {
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                            }

                        }

                     DetailsLink.AppendLine("</tr>");

                     DetailsLink.AppendLine("<tr>");
                     DetailsLink.AppendLine("<th class='TableHead'  align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                     DetailsLink.AppendLine("<th class='TableHead'  align='center;'  style='text-align:left;background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >Shift</th>");

                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF0F5;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF0F5;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E </th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF0F5;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");

                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF9F2;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF9F2;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#FFF9F2;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");
                     
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#DDF6EF;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#DDF6EF;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#DDF6EF;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");
                     
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#E8F0FA;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#E8F0FA;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#E8F0FA;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");
                     
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#F4FBE8;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >M</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#F4FBE8;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >E</th>");
                       DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:#F4FBE8;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >N</th>");

                     DetailsLink.AppendLine("</tr>");

                     // This header row's second column is labelled for the turn clock position
                     // rows that follow.
                     DetailsLink.AppendLine("<tr>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='left' style='padding:5px;width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:#A0522D;'>Sl#</th>");
                        DetailsLink.AppendLine("<th class='TableHead'  align='center'  style='background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:#A0522D;' >Turn Clock Position Method</th>");
                        DetailsLink.AppendLine("<th class='TableHead' colspan=\"15\" align='center' style='background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:#A0522D;' >Score</th>");
                    DetailsLink.AppendLine("</tr>");
                    
                    // These three tables hold one query result per shift. They are overwritten for
                    // every row and date in the loop below.
                    DataTable dt_M = new DataTable();
                    DataTable dt_E = new DataTable();
                    DataTable dt_N = new DataTable();
                    // tbln is a running counter shared across the six turn rows. It grows by 2
                    // before each row is filled, giving 2, 4, 6, 8, 10 and 12.
                    int tbln = 0;

                    // Six turn rows. The first one also writes the serial "1" and an image cell,
                    // each spanning all six rows with rowspan. Because of that, rows 2 to 6 hold
                    // only their 15 data cells.
                    for (int ncol = 0; ncol <= 5; ncol++)
                    {
                        DetailsLink.AppendLine("<tr>");
                        if (ncol == 0)
                        {
                            DetailsLink.AppendLine("<th class='TableHead' rowspan=\"6\" align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'>" + 1 + "</th>");
                            DetailsLink.AppendLine("<th class='TableHead' rowspan=\"6\"  align='center;'  style='background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' ><img style='width:40%;' src='../img/TPM.png' /></th>");

                        }
                        // The counter is bumped once per row, before the date loop. All 15 cells
                        // of a row show the same prefix. Example: on the third row (ncol = 2) tbln
                        // is 6, so a filled cell reads "6 / value".
                        tbln = tbln + 2;
                        for (int k = 0; k <= 4; k++)
                        {
                            wcolor = "";
                            switch (k)
                            {
                                case 0:
                                    wcolor = "#FFF0F5;";

                                    break;
                                case 1:
                                    wcolor = "#FFF9F2;";

                                    break;
                                case 2:
                                    wcolor = "#DDF6EF;";

                                    break;
                                case 3:
                                    wcolor = "#E8F0FA;";

                                    break;
                                case 4:
                                    wcolor = "#F4FBE8;";

                                    break;
                            }
                            // The same turn query is made for each row even though its arguments
                            // do not involve ncol. Each shown date therefore costs 18 calls here,
                            // 3 shifts × 6 rows, with each row picking a different column from the
                            // result.
                            if (k <= (dv.Table.Rows.Count - 1))
                            {
                                DateTime bardendate = Convert.ToDateTime(dv[k]["BR_DATE"]);

                                // The category argument is the fixed text "Back Care & Position
                                // changes" rather than a row label, so all six rows read from one
                                // record per date and shift.
                                dt_M = new DataTable();
                                dt_M = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "M", "Back Care & Position changes", "TURNDESC");

                                dt_E = new DataTable();
                                dt_E = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "E", "Back Care & Position changes", "TURNDESC");

                                dt_N = new DataTable();
                                dt_N = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "N", "Back Care & Position changes", "TURNDESC");

                                // Reads column ncol + 1 of the first result row by position, so
                                // column 0 is never shown. Rows 1 to 6 map to columns 1 to 6. The
                                // result therefore needs at least seven columns. Fewer would throw
                                // an index exception, which the catch block logs, and the whole
                                // report is lost.
                                if (dt_M.Rows.Count > 0)
                                {
                                    if (dt_M.Rows[0][ncol + 1] != DBNull.Value)
                                    {
                                        // nowrap keeps "tbln / value" on one line. A DBNull column
                                        // or an empty result leaves the cell blank, and then the
                                        // tbln prefix is not shown either.
                                        DetailsLink.AppendLine("<th class='TableHead'  align='center' nowrap style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + tbln.ToString() + " / " + HttpUtility.HtmlEncode(dt_M.Rows[0][ncol + 1].ToString().Trim()) + "</th>");
                                    }
                                    else
                                    {
                                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                    }
                                }
                                else
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                                }
                                // The evening lookup follows the same rules as the morning one: it
                                // uses the first row, the same column position and a blank cell
                                // for DBNull or no rows.
                                if (dt_E.Rows.Count > 0)
                                {
                                    if (dt_E.Rows[0][ncol + 1] != DBNull.Value)
                                    {
                                        DetailsLink.AppendLine("<th class='TableHead'  align='center' nowrap style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + tbln.ToString() + " / " + HttpUtility.HtmlEncode(dt_E.Rows[0][ncol + 1].ToString().Trim()) + "</th>");
                                    }
                                    else
                                    {
                                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                    }
                                }
                                else
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                   
                                }

                                // The night lookup is handled the same way. The three shift blocks
                                // must stay in M, E, N order to line up with the shift header row.
                                if (dt_N.Rows.Count > 0)
                                {
                                    if (dt_N.Rows[0][ncol + 1] != DBNull.Value)
                                    {
                                        DetailsLink.AppendLine("<th class='TableHead'  align='center' nowrap style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + tbln.ToString() + " / " + HttpUtility.HtmlEncode(dt_N.Rows[0][ncol + 1].ToString().Trim()) + "</th>");
                                    }
                                    else
                                    {
                                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                    }
                                }
                                else
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                                }
                               

                            }
                            else
                            {
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                            }

                        }
                        DetailsLink.AppendLine("</tr>");

                    }

                    // Six intervention categories numbered 2 to 7, continuing after the single
                    // turn entry numbered 1. As in the Braden section, each label is also the
                    // query key, so its text must match the stored category names.
                    for (int nos = 0; nos <= 5; nos++)
                    {
                        DetailsLink.AppendLine("<tr>");

                        string category = "";

                        switch (nos)
                        {
                            case 0:
                                category = "Pressure Reduction";

                                break;

                            case 1:
                                category = "Maximal Remobilization";
                                break;
                            case 2:
                                category = "Heels Protected";
                                break;
                            case 3:
                                category = "Moisture Managed";
                                break;
                            case 4:
                                category = "Friction and Shear Managed";
                                break;
                            case 5:
                                category = "Alpha/Nimbus Bed Used";
                                break;
                        }

                        DetailsLink.AppendLine("<th class='TableHead'  align='center' style='width:5px;background:transparent;border-right:1px solid silver;border-left:1px solid silver;border-top:0px solid silver;color:navy;'>" + Convert.ToString(nos + 2) + "</th>");

                        DetailsLink.AppendLine("<th class='TableHead'  align='left;'  style='text-align:left;background:transparent;border-right:1px solid silver;border-top:0px solid silver;color:navy;' >" + category + "</th>");
                        // This loop mirrors the Braden score loop but queries with "NUR_DESC" and
                        // reads NUR_score from the first returned row. This adds up to 90 more
                        // calls when five dates exist.
                        for (int k = 0; k <= 4; k++)
                        {
                            wcolor = "";
                            switch (k)
                            {
                                case 0:
                                    wcolor = "#FFF0F5;";

                                    break;
                                case 1:
                                    wcolor = "#FFF9F2;";

                                    break;
                                case 2:
                                    wcolor = "#DDF6EF;";

                                    break;
                                case 3:
                                    wcolor = "#E8F0FA;";

                                    break;
                                case 4:
                                    wcolor = "#F4FBE8;";

                                    break;
                            }
                            if (k <= (dv.Table.Rows.Count - 1))
                            {
                                DateTime bardendate = Convert.ToDateTime(dv[k]["BR_DATE"]);


                                DataTable dtBRDencategoryScore = new DataTable();
                                dtBRDencategoryScore = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "M", category, "NUR_DESC");
                                if (dtBRDencategoryScore.Rows.Count > 0)
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + HttpUtility.HtmlEncode(Convert.ToString(dtBRDencategoryScore.Rows[0]["NUR_score"])) + "</th>");
                                }
                                else
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                                }

                                dtBRDencategoryScore = new DataTable();
                                dtBRDencategoryScore = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "E", category, "NUR_DESC");
                                if (dtBRDencategoryScore.Rows.Count > 0)
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + HttpUtility.HtmlEncode(Convert.ToString(dtBRDencategoryScore.Rows[0]["NUR_score"])) + "</th>");
                                }
                                else
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                                }

                                dtBRDencategoryScore = new DataTable();
                                dtBRDencategoryScore = BradenBLLobject.GetIPBARDENcategoryScore(Request["IP_NO"].Trim(), bardendate, "N", category, "NUR_DESC");
                                if (dtBRDencategoryScore.Rows.Count > 0)
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'>" + HttpUtility.HtmlEncode(Convert.ToString(dtBRDencategoryScore.Rows[0]["NUR_score"])) + "</th>");
                                }
                                else
                                {
                                    DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");

                                }


                            }
                            else
                            {
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                                DetailsLink.AppendLine("<th class='TableHead'  align='center' style='background-color:" + wcolor + "border-right:1px solid silver;border-top:0px solid silver;color:navy;'></th>");
                            }

                        }
                        DetailsLink.AppendLine("</tr>");

                    }
                    // The table close and line break are written only when dates exist. The
                    // closing div below is written in every case to match the div opened earlier.
                    DetailsLink.AppendLine("</table>");
                    
                    DetailsLink.AppendLine("<br />");

                }
                DetailsLink.AppendLine("</div>");


            // The assembled markup goes into the template's [DetailsLink] slot. The page is then
            // assigned to the div in one step, so a failure anywhere above leaves the div
            // untouched.
            page2HTML = page2HTML.Replace("[DetailsLink]", DetailsLink.ToString());
            PatientRecordDiv.InnerHtml = page2HTML;
           
          
        }
        catch (System.Exception exp)
        {
            // The catch block creates its own GenFunction because gf is scoped to the try block.
            GenFunction mygf;

            mygf = new GenFunction();

            // The log entry records the method name from reflection, the exception message and the
            // raw request URL, and the exception object is passed along. HttpContext.Current is
            // used here, so this relies on running within a web request.
            mygf.AddToLogFile("Method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " , " + "Exception: " + exp.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, exp, "", "");

        }

    }
}
