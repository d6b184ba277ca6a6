using System;
using System.Globalization;

/// <summary>
/// Tells from the device's region whether the GDPR consent must be asked.
/// </summary>
public class LocalGdpr
{
    public class GdprCountry
    {
        // A region could be read from the device's locale.
        public bool available;
        // GDPR applies in that region.
        public bool isSpecial;
    }

    // The EU member states, Iceland, Liechtenstein, Norway and the United Kingdom.
    static readonly string[] gdprRegions = {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV",
        "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB"
    };

    public static GdprCountry GetLocaleCodeAvailability()
    {
        GdprCountry result = new GdprCountry();
        string name = CultureInfo.CurrentCulture.Name;
        if (name.Contains("-"))
        {
            string region = new RegionInfo(name).TwoLetterISORegionName;
            result.available = true;
            result.isSpecial = Array.IndexOf(gdprRegions, region) >= 0;
        }
        return result;
    }
}
