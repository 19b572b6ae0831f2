/*
 * Reads one patient's number, name, gender and current age in whole years, computed by PostgreSQL
 * from pt_dob.
 */
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class PatientBLL
    {
        public DataTable GetPatientInfo(string ptNo)
        {
            return DataAccess.GetDataTable(
                "SELECT pt_no, pt_name, pt_gender, date_part('year', age(pt_dob)) AS age FROM patient WHERE pt_no = @pt::bigint",
                ("pt", ptNo));
        }
    }
}
