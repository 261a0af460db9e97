/// <summary>
/// A pair of integers, width and height, set by its constructor.
/// </summary>
public struct XVector2Int
{
	public int width;
	public int height;

	public XVector2Int(int width, int height)
	{
		this.width = width;
		this.height = height;
	}
}
