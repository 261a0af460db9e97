public struct XVector2Int
{
	public int height;

	public XVector2Int(int width, int height)
	{
		this.height = height;
	}
}
