/*
 * A visit's free-text other investigation and advice; empty strings when absent.
 */
namespace Cylaza.Mediware.CAS.Core
{
    public class IPConsultDto
    {
        public string IPOthrInvestigation { get; set; } = "";
        public string IPOthrAdvice { get; set; } = "";
    }
}
