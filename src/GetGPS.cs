using UnityEngine;
using System;
using System.Globalization;

public class GetGPS : MonoBehaviour {

	/// <summary>
	/// Calls back with the device's country as a lower-case two-letter code, or "error" when the
	/// device can't tell. No location service here: the country comes from the region setting.
	/// </summary>
	public void GetUserCountryInfo(Action<string> onDone) {
		string country = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
		// The invariant region ("iv") names no country.
		onDone(country == "iv" ? "error" : country);
	}
}
