/*
 * Builds the settings DTOs from single-row PostgreSQL reads: the hospital header and a doctor's
 * display flag. When a row is missing, each method returns the DTO with its defaults instead of
 * failing.
 */
using System;
using System.Data;
using Cylaza.Mediware.CAS.Core;

namespace Cylaza.Mediware.CAS.Domain
{
    public class SettingsBLL
    {
        public HospitalSettingsDto GetHospitalSettings()
        {
            HospitalSettingsDto dto = new HospitalSettingsDto();
            // LIMIT 1 takes one row with no ORDER BY; an empty table leaves the defaults.
            DataTable dt = DataAccess.GetDataTable("SELECT hospitalname, hospitaladdress, defaultunitoftemp FROM hospital_settings LIMIT 1");
            if (dt.Rows.Count > 0)
            {
                dto.HospitalName = Convert.ToString(dt.Rows[0]["hospitalname"]);
                dto.HospitalAddress = Convert.ToString(dt.Rows[0]["hospitaladdress"]);
                dto.DefaultUnitOfTemp = Convert.ToString(dt.Rows[0]["defaultunitoftemp"]);
            }
            return dto;
        }

        public DoctorSettingsDto GetDoctorSettings(string doCode)
        {
            DoctorSettingsDto dto = new DoctorSettingsDto();
            // A doctor without a settings row keeps DynamicPageInSentencDisplay false.
            DataTable dt = DataAccess.GetDataTable("SELECT dynamicpageinsentencdisplay FROM doctor_settings WHERE do_code = @do", ("do", doCode));
            if (dt.Rows.Count > 0)
            {
                dto.DynamicPageInSentencDisplay = Convert.ToBoolean(dt.Rows[0]["dynamicpageinsentencdisplay"]);
            }
            return dto;
        }
    }
}
