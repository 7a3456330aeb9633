/// <summary>
/// Themes; Level makes one background child per name, in this order.
/// </summary>
public enum GameTheme {
	ThemeCommon,
	ThemeChristmas,
	ThemeDesert,
	ThemeBeach1,
	ThemeBeach2
}
