/*
 * Per-doctor display flag; false when GetDoctorSettings finds no row.
 */
namespace Cylaza.Mediware.CAS.Core
{
    public class DoctorSettingsDto
    {
        public bool DynamicPageInSentencDisplay { get; set; }
    }
}
