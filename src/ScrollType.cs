/// <summary>
/// Scroll directions numbered from 1: Horizontal is 1 and Vertical is 2.
/// </summary>
public enum ScrollType
{
	Horizontal = 1,
	Vertical
}
