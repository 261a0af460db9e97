/// <summary>
/// Objects that write themselves into an XMemoryStream and read themselves back from one.
/// </summary>
public interface IXMemoryStream
{
	void WriteTo(XMemoryStream memoryStream);

	void ReadFrom(XMemoryStream memoryStream);
}
