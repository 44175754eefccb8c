/// <summary>
/// A clip waiting to be played, or playing, on one animation track.
/// </summary>
public class QueuedClip
{
	public class Clip
	{
		public string name;
		public bool isLoopable;
	}

	public Clip clip = new Clip();
	public int trackId;

	public QueuedClip(string name, bool isLoopable, int trackId)
	{
		clip.name = name;
		clip.isLoopable = isLoopable;
		this.trackId = trackId;
	}
}
