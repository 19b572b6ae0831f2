/*
 * Integration tests that fetch callforms.aspx from a site served on port 8080 and assert on the
 * HTML it returns for seeded patients. Record cuts the page down to the patient record.
 * FilledRecord also checks the hospital and patient headers and that no [Placeholder] token is
 * left. RowCells pulls the header-cell texts of one table row. Tests that expect no error, or a
 * logged error, send a fresh GUID as the t query value and then search ErrorLog.txt for it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Requests the running page (./run.sh test starts it and loads data.sql) and reads what it shows.
/// </summary>
public class PageTests
{
    /// <summary>
    /// Shared by every test. Relative paths such as callforms.aspx resolve under /PR/ because the
    /// base address ends with a slash.
    /// </summary>
    static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/PR/") };

    /// <summary>
    /// The log that GenFunction.AddToLogFile appends to, read here from disk on the assumption that
    /// the site's root is the repository's src folder.
    /// </summary>
    static readonly string LogFile = Path.Combine(RepositoryRoot(), "src", "App_Data", "ErrorLog.txt");

    static string RepositoryRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test binaries' folder. If no ancestor holds run.sh, dir becomes null
        // and the loop throws.
        while (!File.Exists(Path.Combine(dir.FullName, "run.sh")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    /// <summary>The whole page; the request carries a marker that a log line would repeat.</summary>
    static string Page(string query, string marker = "")
    {
        // .Result blocks on the request, and a non-success status makes GetStringAsync throw,
        // failing the test.
        return Client.GetStringAsync("callforms.aspx?" + query + "&t=" + marker).Result;
    }

    /// <summary>What the page writes into PatientRecordDiv, with the start-up scripts after it.</summary>
    static string Record(string query, string marker = "")
    {
        string page = Page(query, marker);
        int start = page.IndexOf("<div id=\"PatientRecordDiv\">");
        // The slice ends at </form>. If the div is missing, start is -1 and Substring throws.
        return page.Substring(start, page.IndexOf("</form>") - start);
    }

    /// <summary>A record with the hospital header, the patient's header and no placeholder left.</summary>
    static string FilledRecord(string query, string patientHeader)
    {
        string record = Record(query);
        Assert.Contains("St. Test Hospital", record);
        Assert.Contains("12 Test Street", record);
        Assert.Contains(patientHeader, record);
        // Any bracketed word still in the record, such as [PatientName], is a template placeholder
        // left unreplaced.
        Assert.DoesNotMatch(@"\[[A-Za-z_]+\]", record);
        return record;
    }

    static string Log()
    {
        // A missing log reads as empty, so the marker checks still pass when nothing was ever
        // logged.
        return File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";
    }

    /// <summary>The texts of the header cells of the table row that holds the given label.</summary>
    static string[] RowCells(string record, string label)
    {
        // Takes the first row whose text holds ">label<". The (?!</tr>) guards keep the match
        // inside one row, and Singleline lets it span lines.
        string row = Regex.Match(record, "<tr>((?:(?!</tr>).)*>" + Regex.Escape(label) + "<(?:(?!</tr>).)*)</tr>", RegexOptions.Singleline).Groups[1].Value;
        // Only th cells without nested tags are taken. An empty cell yields "", which the Braden
        // assertions count on.
        return Regex.Matches(row, "<th[^>]*>([^<]*)</th>").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void OperationNotesListsEachOperationWithOnlyTheNewestActive()
    {
        string page = Page("Form=OperationNotes&pt_no=1001");
        // Later patterns and the single MenuActive count apply only from the operation list
        // onward.
        string list = page.Substring(page.IndexOf("<div id=\"OperationDateSelDiv\">"));

        // The newest operation is the one marked MenuActive. Other items keep the doubled space
        // where the class would go.
        Assert.Matches("<li class='MenuActive' [^>]*data-ot_code=OT2[^>]*><span class='DClass'>05/03/2026</span> <span class='DDClass'>Dr. Bala Nair</span><span class='DDClass'>  \\(Hernia repair\\)", list);
        Assert.Matches("<li  [^>]*data-ot_code=OT1[^>]*><span class='DClass'>01/03/2026</span> <span class='DDClass'>Dr. Asha Rao</span><span class='DDClass'>  \\(Appendectomy\\)", list);
        Assert.Single(Regex.Matches(list, "MenuActive"));
    }

    [Fact]
    public void ERAssessmentShowsTheExamAndTheMedicineGiven()
    {
        string record = FilledRecord("Form=ERAssessment&pt_no=1002&opn_key=5001&vsd_date=2026-04-10", "Eric Emergency");

        Assert.Contains("<strong>ER Assessment</strong>", record);
        Assert.Contains("<b>Exam Time :</b></span>&nbsp&nbsp 2 Hours", record);
        Assert.Contains("YES</td><td><b>Interpretation :</b> Sinus rhythm", record);
        Assert.Contains("<b>X-RAY: </b></span>&nbsp&nbsp&nbsp&nbsp NO", record);
        // The medicine row's cells must appear in this order: entry time, medicine, dose, route,
        // ordering doctor, checker, giver and given time.
        Assert.Contains("<td>10/04/2026 10:15:00 AM</td><td>Paracetamol 500mg</td><td align='center'>1 tab</td><td>Oral</td><td>Dr. Asha Rao</td><td>MARY</td><td>JOHN</td><td>10/04/2026 10:30:00 AM</td>", record);
    }

    [Fact]
    public void AdmissionHistoryShowsComplaintVitalsAndDoctor()
    {
        string record = FilledRecord("Form=AdmissionHistory&IP_NO=IP1003&PT_NO=1003", "Hana History");

        Assert.Contains("<td>Chest pain</td>", record);
        Assert.Contains("<td>18</td><td>88</td><td>120/80</td><td>99.5</td><td>70</td>", record);
        Assert.Contains("TEMP(<sup>o</sup>F)", record);
        Assert.Contains("Entered By : Dr. Asha Rao", record);
        Assert.Contains("Consultant : Dr. Asha Rao", record);
        Assert.Contains("Soft diet</span></td>", record);
        // No ".hide()" anywhere means every admission-history section had data.
        Assert.DoesNotContain(".hide()", record);
    }

    [Fact]
    public void NursingNotesShowEachDateOnceAndTheSavedNurseAssessment()
    {
        string record = FilledRecord("Form=NursingNotes&IP_NO=IP1005&PT_NO=1005&DoCode=D01", "Nora Notes");

        // Each note date appears once even when several notes share it. The next pattern checks
        // note order across those dates.
        Assert.Single(Regex.Matches(record, "<td style='width:10%'>01/06/2026</td>"));
        Assert.Single(Regex.Matches(record, "<td style='width:10%'>02/06/2026</td>"));
        Assert.Matches("Patient comfortable(.|\\n)*Walked in corridor(.|\\n)*Slept well", record);
        Assert.Contains("<h4>NURSE ASSESSMENT FORM</h4>", record);
        Assert.Contains("Skin</td><td style='text-align:left;'>Intact &lt;dry&gt;</td>", record);
    }

    [Fact]
    public void DoctorsOrdersShowEachVisitNewestFirstWithInvestigationsMedicinesAndAdvice()
    {
        string record = FilledRecord("Form=DoctorsOrders&IP_NO=IP1006&DoCode=D01", "Oscar Orders");

        // Visits run newest first, so the later visit's date cell must come first.
        Assert.True(record.IndexOf(">03/07/2026</td>") < record.IndexOf(">01/07/2026</td>"));
        Assert.Contains(">INVESTIGATIVE PROCEDURE</td>", record);
        Assert.Matches("<u>03/07/2026 11:00:00 AM</u>(.|\\n)*Echo(.|\\n)*<u>03/07/2026 09:00:00 AM</u>(.|\\n)*Ecg", record);
        // No underlined ditto mark may stand in place of a request time.
        Assert.DoesNotContain("<u>\"</u>", record);
        // A medicine's multi-dosage entries share one cell, joined with </br>.
        Assert.Contains("<td class='TableData' style='text-align:center'>1</br>  2</br>   </td>", record);
        Assert.Contains("<td class='TableData'>Morning 5D</br>  Night 5D</br>  </td>", record);
        Assert.Matches("Paracetamol \\(Dolo\\)(.|\\n)*<td class='TableData'>Continue</td>(.|\\n)*Pantoprazole \\(Pan\\)(.|\\n)*>3</td>\\s*<td class='TableData'></td>", record);
        Assert.Contains("word-break: break-word;'>Drink plenty of fluids</td>", record);
        Assert.Matches("Cefixime \\(Taxim\\)(.|\\n)*<td class='TableData'>Stop</td>", record);
        Assert.DoesNotContain(">30/06/2026</td>", record);
    }

    [Fact]
    public void InitialAssessmentShowsListsPainScoreAndMissingFields()
    {
        string record = FilledRecord("Form=InitialAssessment&IP_NO=IP1007", "Ines Initial");

        Assert.Contains("Blood Group : O+", record);
        Assert.Contains("Penicillin", record);
        Assert.Contains("Elderly, Fall risk and Confused.", record);
        Assert.Contains("<img style='vertical-align:middle;' src='../PR/PainScores/3.png' />", record);
        // Exactly five faded pain faces from 0 to 5, beside the unfaded face of the recorded
        // score.
        Assert.Equal(5, Regex.Matches(record, "opacity: 0.4;filter: alpha\\(opacity=40\\);' src='../PR/PainScores/[0-5].png'").Count);
        // Newlines become spaces so the pattern stays within one row; a field with no value shows
        // "--".
        Assert.Matches("Feed\\s*</td>(?:(?!</tr>).)*<td[^>]*>\\s*--\\s*</td>", record.Replace("\n", " "));
        Assert.Contains("&nbsp;Oral - Normal - ", record);
    }

    [Fact]
    public void BradenRiskShowsDatesNewestFirstWithScoresInTheirShifts()
    {
        string record = FilledRecord("Form=BradenRisk&IP_NO=IP1008", "Brian Braden");

        // Each date takes three cells (day, month, two-digit year), newest first. The trailing
        // empty cells are unused date slots.
        Assert.Equal(new[] { "", "Date of Assessment", "03", "08", "26", "01", "08", "26", "", "", "", "", "", "", "", "", "" },
            RowCells(record, "Date of Assessment"));
        // Take(8) covers the number, the label and the first six shift cells. Scores sit under the
        // shift they were recorded for.
        Assert.Equal(new[] { "2", "Mobility: Ability to change and maintain own position", "", "3", "", "2", "", "" },
            RowCells(record, "Mobility: Ability to change and maintain own position").Take(8));
        Assert.Equal(new[] { "4", "Heels Protected", "", "", "Y", "", "", "" }, RowCells(record, "Heels Protected").Take(8));
        // Turning entries read "hour / position".
        Assert.Contains(">2 / Left</th>", record);
        Assert.Contains(">4 / Back</th>", record);
    }

    [Fact]
    public void AnAdmissionWithNoRecordsShowsEachFormEmptyWithoutAnError()
    {
        // One marker shared by every request here, so only log lines from these requests can match
        // it.
        string marker = Guid.NewGuid().ToString("N");
        foreach (string form in new[] { "AdmissionHistory", "NursingNotes", "DoctorsOrders", "InitialAssessment", "BradenRisk" })
        {
            string record = Record("Form=" + form + "&IP_NO=IP1009&PT_NO=1009&DoCode=D01", marker);
            Assert.Contains("Emma Empty", record);
            Assert.DoesNotContain("<td class='TableData'>1</td>", record);
        }
        // With no history, a start-up script hides the admission section.
        Assert.Contains("$('#DivAdmission').hide();", Record("Form=AdmissionHistory&IP_NO=IP1009&PT_NO=1009", marker));
        Assert.DoesNotContain(marker, Log());
    }

    [Fact]
    public void AFormWithoutItsAdmissionStaysEmptyAndLogsTheFailure()
    {
        string marker = Guid.NewGuid().ToString("N");

        // Without IP_NO, the record div stays empty and the failure goes to the log instead.
        Assert.Contains("<div id=\"PatientRecordDiv\"></div>", Page("Form=DoctorsOrders", marker));
        // The log line names the method and carries the marker after the exception text.
        Assert.Matches("Method : LoadPrimaryDetails , Exception: .*" + marker, Log());
    }

    [Fact]
    public void AdmissionHistoryHidesTheSectionsItHasNoDataFor()
    {
        string record = Record("Form=AdmissionHistory&IP_NO=IP1004&PT_NO=1004");

        Assert.Contains("Fall at home", record);
        // With present-illness and vitals data absent, those tables are hidden while the history
        // table stays.
        Assert.Contains("$('#TblPresent').hide();", record);
        Assert.Contains("$('#TblVitals').hide();", record);
        Assert.DoesNotContain("$('#TblHistory').hide();", record);
    }

    [Fact]
    public void AnUnknownFormLeavesBothDivsEmpty()
    {
        string page = Page("Form=Discharge&IP_NO=IP1003&PT_NO=1003");

        // An unrecognised Form value writes nothing into either div.
        Assert.Contains("<div id=\"OperationDateSelDiv\"></div>", page);
        Assert.Contains("<div id=\"PatientRecordDiv\"></div>", page);
    }
}
