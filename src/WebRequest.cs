/// <summary>
/// A finished request to the game's server: the parameters it was sent with, whether it failed and
/// the data it answered with (default when it failed).
/// </summary>
public class WebRequest<T>
{
	private readonly WebRequestParameter[] _parameters;
	private readonly bool _isError;
	private readonly T _data;

	public WebRequest(T data, bool isError, params WebRequestParameter[] parameters)
	{
		_data = data;
		_isError = isError;
		_parameters = parameters;
	}

	public bool IsError
	{
		get { return _isError; }
	}

	public T Data
	{
		get { return _data; }
	}

	/// <summary>
	/// The parameter with that name, or null when the request was not sent with it.
	/// </summary>
	public WebRequestParameter GetParameter(string name)
	{
		for (int i = 0; i < _parameters.Length; i++)
		{
			if (_parameters[i].Name == name)
			{
				return _parameters[i];
			}
		}
		return null;
	}
}
