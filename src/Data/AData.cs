namespace Data {
	/// <summary>
	/// Base of every data record that is looked up by id.
	/// </summary>
	[System.Serializable]
	public abstract class AData {
		[UnityEngine.SerializeField]
		protected int _id;
		
		public int Id {
			get { return _id; }
		}
	}
}
