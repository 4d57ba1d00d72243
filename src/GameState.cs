/// <summary>
/// Game phases numbered from 1, so the default value 0 matches no member.
/// </summary>
public enum GameState
{
	Playing = 1,
	Pass,
	Over
}
