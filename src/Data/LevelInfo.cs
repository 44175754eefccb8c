using System;

namespace Data {
	/// <summary>
	/// One level of a world. Id is the level's place in its world (paired with WorldId), LevelId
	/// the id of the Level file it plays. Unlock, points and stars come from Prefs through
	/// LoadPrefsData; the objectives exist only between LoadObjectives and UnloadObjectives.
	/// </summary>
	[Serializable]
	public class LevelInfo : AData {
		[UnityEngine.SerializeField]
		private int _levelId;
		[UnityEngine.SerializeField]
		private bool _isUnlocked;
		[UnityEngine.SerializeField]
		private bool _requiresEnergy = true;
		[UnityEngine.HeaderAttribute("Tutorial")]
		[UnityEngine.SerializeField]
		private int _tutorialId = -1;
		[UnityEngine.SerializeField]
		private int _tutorialWaveIndex = -1;
		[UnityEngine.HeaderAttribute("Objectives")]
		[UnityEngine.SerializeField]
		private ObjectiveInfo[] _objectiveInfo = new ObjectiveInfo[0];
		[UnityEngine.HeaderAttribute("Waves")]
		[UnityEngine.SerializeField]
		private WaveLayerInformation[] _waves = new WaveLayerInformation[0];
		
		private int _worldId;
		private bool _isUnlockedInPrefs;
		private int _points;
		private int _stars;
		private Objective[] _objectives = new Objective[0];
		
		public int WorldId {
			get { return _worldId; }
		}
		
		public int LevelId {
			get { return _levelId; }
		}
		
		/// <summary>
		/// Unlocked in the data (the first level) or in Prefs.
		/// </summary>
		public bool IsUnlocked {
			get { return _isUnlocked || _isUnlockedInPrefs; }
		}
		
		/// <summary>
		/// The best points the player has reached in this level.
		/// </summary>
		public int Points {
			get { return _points; }
		}
		
		public int Stars {
			get { return _stars; }
		}
		
		/// <summary>
		/// A level counts as played once it has saved points or stars.
		/// </summary>
		public bool HasPlayed {
			get { return _points > 0 || _stars > 0; }
		}
		
		public bool RequiresEnergy {
			get { return _requiresEnergy; }
		}
		
		/// <summary>
		/// -1 when the level has no tutorial.
		/// </summary>
		public int TutorialId {
			get { return _tutorialId; }
		}
		
		public int TutorialWaveIndex {
			get { return _tutorialWaveIndex; }
		}
		
		public ObjectiveInfo[] ObjectiveInfo {
			get { return _objectiveInfo; }
		}
		
		/// <summary>
		/// Empty until LoadObjectives.
		/// </summary>
		public Objective[] Objectives {
			get { return _objectives; }
		}
		
		public WaveLayerInformation[] Waves {
			get { return _waves; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		internal void LoadPrefsData(int worldId) {
			_worldId = worldId;
			_isUnlockedInPrefs = Prefs.GetLevelUnlocked(worldId, _id);
			_points = Prefs.GetLevelPoints(worldId, _id);
			_stars = Prefs.GetLevelStars(worldId, _id);
		}
		
		/// <summary>
		/// Builds this level's objectives: a clone of each definition set up for its slot. Slots
		/// whose definition is missing are left out.
		/// </summary>
		public void LoadObjectives() {
			var objectives = new System.Collections.Generic.List<Objective>(_objectiveInfo.Length);
			for (int i = 0; i < _objectiveInfo.Length; i++) {
				var info = _objectiveInfo[i];
				var definition = DataStorage.Objectives.Get(info.Id);
				if (definition == null) {
					continue;
				}
				
				var objective = (Objective) definition.Clone();
				objective.Setup(_worldId, _id, i, info);
				objectives.Add(objective);
			}
			_objectives = objectives.ToArray();
		}
		
		/// <summary>
		/// Drops the objectives; with removeListeners their onValueChanged listeners are cleared
		/// first.
		/// </summary>
		public void UnloadObjectives(bool removeListeners) {
			if (removeListeners) {
				for (int i = 0; i < _objectives.Length; i++) {
					_objectives[i].onValueChanged = null;
				}
			}
			_objectives = new Objective[0];
		}
		
		/// <summary>
		/// The first MaxStars objectives are the star (points) objectives; the later ones are
		/// quests.
		/// </summary>
		public bool IsQuest(Objective objective) {
			return Array.IndexOf(_objectives, objective) >= DataStorage.Configuration.MaxStars;
		}
		
		/// <summary>
		/// The 1-based number of this level counted over all worlds in order.
		/// </summary>
		public int GetAbsoluteLevelNumber() {
			var worlds = DataStorage.Worlds;
			int number = 0;
			for (int i = 0; i < worlds.Count; i++) {
				var world = worlds.GetAt(i);
				if (world.Id != _worldId) {
					number += world.Count;
					continue;
				}
				
				for (int j = 0; j < world.Count; j++) {
					number++;
					if (world.GetAt(j).Id == _id) {
						return number;
					}
				}
				break;
			}
			return number;
		}
	}
}
