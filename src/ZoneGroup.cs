public class ZoneGroup {
	/// <summary>
	/// Prefix of the PlayerPrefs keys that hold the unlocked level of a zone, e.g. "buttonUnlocked1_level".
	/// </summary>
	public static readonly string buttonUnlocked = "buttonUnlocked";
}
