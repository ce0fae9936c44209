public class ZoneMover {
	/// <summary>
	/// PlayerPrefs key of the zone group chosen last.
	/// </summary>
	public static readonly string lastZoneSelected = "lastZoneSelected";
}
