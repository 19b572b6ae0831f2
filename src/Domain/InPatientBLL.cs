using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class InPatientBLL
    {
        /// <summary>The admission with its patient, consultant and bed.</summary>
        public DataTable GetInPatientInfo(string ipNo)
        {
            return DataAccess.GetDataTable(
                "SELECT A.ip_no AS IpNo, A.pt_no AS PtNo, P.pt_name AS PatientName, P.pt_gender AS Gender, " +
                "date_part('year', age(A.admitdate, P.pt_dob)) AS Age, A.admitdate AS AdmitDate, " +
                "A.do_code AS DoCode, D.doc_name AS DoctorName, A.bed AS Bed " +
                "FROM admission A JOIN patient P ON P.pt_no = A.pt_no LEFT JOIN doctor D ON D.do_code = A.do_code " +
                "WHERE A.ip_no = @ip",
                ("ip", ipNo));
        }

        /// <summary>
        /// The history, examination and treatment plan written for the admission ipNo; with a blank
        /// ipNo, the one the patient had written on the admission date.
        /// </summary>
        public DataTable GetPatient_AdmissionTreatmentSummary(string ptNo, DateTime admitDate, string ipNo)
        {
            return DataAccess.GetDataTable(
                "SELECT H.*, D.doc_name FROM admission_history H LEFT JOIN doctor D ON D.do_code = H.do_code " +
                "WHERE H.pt_no = @pt::bigint AND ((@ip <> '' AND H.ip_no = @ip) OR (@ip = '' AND H.ahd_entrydate::date = @admit::date)) " +
                "ORDER BY H.ahd_entrydate DESC",
                ("pt", ptNo), ("ip", ipNo ?? ""), ("admit", admitDate));
        }

        public DataTable GetPatientAdmissonsListForPrint(string ptNo)
        {
            return DataAccess.GetDataTable(
                "SELECT ip_no, admitdate, do_code, bed FROM admission WHERE pt_no = @pt::bigint ORDER BY admitdate DESC",
                ("pt", ptNo));
        }

        public DataTable GetInPatientADDITIONALInfo(string ipNo)
        {
            return DataAccess.GetDataTable(
                "SELECT P.bloodgroup, P.nationality, P.maritalstatus, P.religion, D.doc_name AS Doctor " +
                "FROM admission A JOIN patient P ON P.pt_no = A.pt_no LEFT JOIN doctor D ON D.do_code = A.do_code " +
                "WHERE A.ip_no = @ip",
                ("ip", ipNo));
        }

        /// <summary>The nursing initial assessment of the given type ("admission") for the admission.</summary>
        public DataTable GetIPinitialAssessment(string ipNo, string sType)
        {
            return DataAccess.GetDataTable(
                "SELECT * FROM initial_assessment WHERE ip_no = @ip AND nac_type = @type",
                ("ip", ipNo), ("type", sType));
        }

        /// <summary>The dates on which a Braden assessment of the admission was recorded.</summary>
        public DataTable GetIPBARDENdates(string ipNo)
        {
            return DataAccess.GetDataTable(
                "SELECT br_date FROM braden_score WHERE ip_no = @ip " +
                "UNION SELECT br_date FROM braden_intervention WHERE ip_no = @ip " +
                "UNION SELECT br_date FROM braden_turn WHERE ip_no = @ip",
                ("ip", ipNo));
        }

        /// <summary>
        /// One Braden entry of a date and shift (M, E, N): with sMode BRN_DESC the score of the risk
        /// category sDescription (BRN_score), with NUR_DESC the intervention entry (NUR_score), with
        /// TURNDESC a key column followed by the turning entries at 2, 4, 6, 8, 10 and 12 o'clock.
        /// </summary>
        public DataTable GetIPBARDENcategoryScore(string ipNo, DateTime date, string sShift, string sDescription, string sMode)
        {
            string sSql;
            switch (sMode)
            {
                case "BRN_DESC":
                    sSql = "SELECT brn_score FROM braden_score WHERE ip_no = @ip AND br_date = @date::date AND shift = @shift AND brn_desc = @desc";
                    break;
                case "NUR_DESC":
                    sSql = "SELECT nur_score FROM braden_intervention WHERE ip_no = @ip AND br_date = @date::date AND shift = @shift AND nur_desc = @desc";
                    break;
                case "TURNDESC":
                    sSql = "SELECT turndesc, turn_2, turn_4, turn_6, turn_8, turn_10, turn_12 FROM braden_turn " +
                           "WHERE ip_no = @ip AND br_date = @date::date AND shift = @shift AND turndesc = @desc";
                    break;
                default:
                    throw new ArgumentException("Unknown Braden mode: " + sMode, nameof(sMode));
            }
            return DataAccess.GetDataTable(sSql, ("ip", ipNo), ("date", date), ("shift", sShift), ("desc", sDescription));
        }
    }
}
