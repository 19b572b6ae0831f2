/*
 * Hospital header settings; the defaults stay, with "C" as the temperature unit, when no settings
 * row exists.
 */
namespace Cylaza.Mediware.CAS.Core
{
    public class HospitalSettingsDto
    {
        public string HospitalName { get; set; } = "";
        public string HospitalAddress { get; set; } = "";
        public string DefaultUnitOfTemp { get; set; } = "C";
    }
}
