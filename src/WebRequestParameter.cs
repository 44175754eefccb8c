/// <summary>
/// One named parameter of a web request, e.g. "WorldId" = 2. The answer carries the parameters it
/// was asked with, so a callback can tell which request it belongs to.
/// </summary>
public class WebRequestParameter
{
	private readonly string _name;
	private readonly int _intValue;

	public WebRequestParameter(string name, int value)
	{
		_name = name;
		_intValue = value;
	}

	public string Name
	{
		get { return _name; }
	}

	public int IntValue
	{
		get { return _intValue; }
	}
}
