using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class UserProfileBLL
    {
        /// <summary>Users; sCondition is the caller's WHERE clause on alias A.</summary>
        public DataTable GetDatatable(string sCondition)
        {
            return DataAccess.GetDataTable("SELECT A.us_code, A.user_name, A.usershortname FROM user_profile A WHERE " + sCondition);
        }
    }
}
