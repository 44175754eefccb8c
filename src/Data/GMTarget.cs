/*
 * Target game-mode settings: a wave offset on the x axis, default -10, and the throws available,
 * default 1.
 */
namespace Data {
	[System.Serializable]
	public class GMTarget : GameMode {
		[UnityEngine.SerializeField]
		[PANote("Wave offset on the xAxis", false)]
		private float _xOffset = -10f;
		[PANote("Throws available", false)]
		[UnityEngine.SerializeField]
		private int _throwsAvailable = 1;

		public float XOffset {
			get { return _xOffset; }
		}
		
		public int ThrowsAvailable {
			get { return _throwsAvailable; }
		}
	}
}
