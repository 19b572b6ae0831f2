using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class PhysicianAssesmentBLL
    {
        /// <summary>ER physician assessments; sCondition is the caller's WHERE clause on alias PM.</summary>
        public DataTable GetPhysicianAssesMaster(string sCondition)
        {
            return DataAccess.GetDataTable("SELECT PM.* FROM physician_assessment PM WHERE " + sCondition);
        }
    }
}
