/*
 * Carries the string keys of a saved dynamic form between the page and
 * EMRIPDynamicPageGenerationBLL, whose print method reads IcnSlno as the form serial and reads
 * EdnType.
 */
namespace Cylaza.Mediware.CAS.Core
{
    public class EMRIPDynamicPageGenerationDto
    {
        public string EdnType { get; set; }
        public string IpNo { get; set; }
        public string OPIP { get; set; }
        public string VisitSlNo { get; set; }
        public string DoctorCode { get; set; }
        public string PtNo { get; set; }
        public string IcnSlno { get; set; }
        public string DFC_SLNO { get; set; }
        public string OpnKey { get; set; }
        public string FormAction { get; set; }
    }
}
