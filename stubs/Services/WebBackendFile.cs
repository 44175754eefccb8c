// Stand-in for a data file synced from the game's server: a JSON file and its version, read from the file history folder on this machine.
using System.IO;

public class WebBackendFile
{
	private readonly string path;
	private readonly string versionPath;

	/// <param name="folder">The file history folder.</param>
	/// <param name="filename">The data file's name, e.g. "Configuration" or "Level3".</param>
	public WebBackendFile(string folder, string filename)
	{
		path = Path.Combine(folder, filename + ".json");
		versionPath = Path.Combine(folder, filename + ".version");
	}

	/// <summary>
	/// The version written in "&lt;name&gt;.version"; without that file, 1 when the data file
	/// exists and 0 when it does not.
	/// </summary>
	public int LocalVersion
	{
		get
		{
			if (File.Exists(versionPath))
			{
				return int.Parse(File.ReadAllText(versionPath).Trim());
			}
			return Exists() ? 1 : 0;
		}
	}

	public bool Exists()
	{
		return File.Exists(path);
	}

	public string Load()
	{
		return File.ReadAllText(path);
	}
}
