using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class DoctorBLL
    {
        /// <summary>Doctors; sCondition is the caller's WHERE clause on alias A.</summary>
        public DataTable GetDatatable(string sCondition)
        {
            return DataAccess.GetDataTable("SELECT A.do_code, A.doc_name FROM doctor A WHERE " + sCondition);
        }
    }
}
