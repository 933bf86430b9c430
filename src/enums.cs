/// <summary>
/// Origins name the point of a sprite that its position stands for.
/// </summary>
public class enums
{
	public enum _ORIGIN
	{
		Center,
		TopLeft,
		LeftCenter,
		BottomCenter
	}

	public enum _TRANSFORM
	{
		Position,
		Rotation,
		Scale,
		Fade,
		Colour,
		UVAnimation,
		UVScroll
	}
}
