using System;
using System.Globalization;
using System.IO;
using System.Web;
using Cylaza.Mediware.CAS.Core;
using Cylaza.Mediware.CAS.Domain;

/// <summary>
/// Helpers shared by the record pages: the error log, the hospital header and date conversion.
/// </summary>
public class GenFunction
{
    /// <summary>
    /// Appends a dated line with the message and the exception to App_Data/ErrorLog.txt under the
    /// site's root.
    /// </summary>
    public void AddToLogFile(string sMessage, Exception ex, string sDetail1 = "", string sDetail2 = "")
    {
        string sFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
        Directory.CreateDirectory(sFolder);
        File.AppendAllText(Path.Combine(sFolder, "ErrorLog.txt"),
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + sMessage + " " + sDetail1 + " " + sDetail2 + " " + ex + Environment.NewLine);
    }

    /// <summary>Fills the template's [HospitalName] and [HospitalAddress] from the hospital settings.</summary>
    public void HospitalInformation(ref string sHtml, string sType = "")
    {
        HospitalSettingsDto settings = new SettingsBLL().GetHospitalSettings();
        sHtml = sHtml.Replace("[HospitalName]", HttpUtility.HtmlEncode(settings.HospitalName))
                     .Replace("[HospitalAddress]", HttpUtility.HtmlEncode(settings.HospitalAddress));
    }

    public string GetDateString(DateTime dDate, string sFormat)
    {
        return dDate.ToString(sFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads sDate in sFormat, or failing that in any form the invariant culture reads, into dDate.
    /// Returns whether it could.
    /// </summary>
    public bool ConvertToDate(string sDate, ref DateTime dDate, string sFormat)
    {
        DateTime dParsed;
        if (DateTime.TryParseExact(sDate, sFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dParsed)
            || DateTime.TryParse(sDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dParsed))
        {
            dDate = dParsed;
            return true;
        }
        return false;
    }
}
