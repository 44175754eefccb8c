/*
 * Unit-drag game-mode settings: a list of unit ids, each paired with a count.
 */
namespace Data {
	[System.Serializable]
	public class GMUnitDrag : GameMode {
		[System.Serializable]
		public struct Unit {
			public int id;
			public int count;
		}
		
		[UnityEngine.HeaderAttribute("Unit Ids")]
		[UnityEngine.SerializeField, PAUnit]
		protected Unit[] _units = new Unit[0];
		
		public Unit[] Units {
			get { return _units; }
		}
	}
}
