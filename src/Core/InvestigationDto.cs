/*
 * Investigation kinds; each enum name is stored as the inv_type text.
 */
namespace Cylaza.Mediware.CAS.Core
{
    public class InvestigationDto
    {
        public enum InvestigationType
        {
            Investigation,
            LAB
        }
    }
}
