/// <summary>
/// Process-wide cache of game data lists, filled by Load and read through static properties. Most
/// lists go through LoadFile, which prefers a locally stored backend history copy and otherwise
/// reads the Resources asset; units, props and assets always read Resources directly. The static
/// constructor loads automatically unless the active scene is named "Start", where Load must be
/// called before the properties are used.
/// </summary>
public static class DataStorage {
	private static Data.UnitList _units;
	public static Data.UnitList Units {
		get { return _units; }
	}
	
	private static Data.WorldList _worlds;
	public static Data.WorldList Worlds {
		get { return _worlds; }
	}
	
	private static Data.ObjectiveList _objectives;
	public static Data.ObjectiveList Objectives {
		get { return _objectives; }
	}
	
	private static Data.EquipmentList _equipment;
	public static Data.EquipmentList Equipment {
		get { return _equipment; }
	}
	
	private static Data.PropList _props;
	public static Data.PropList Props {
		get { return _props; }
	}
	
	private static Data.AssetList _assets;
	public static Data.AssetList Assets {
		get { return _assets; }
	}
	
	private static Data.Achievements _achievements;
	public static Data.Achievements Achievements {
		get { return _achievements; }
	}
	
	private static Data.ConsumableList _consumables;
	public static Data.ConsumableList Consumables {
		get { return _consumables; }
	}
	
	private static Data.Configuration _configuration;
	public static Data.Configuration Configuration {
		get { return _configuration; }
	}
	
	public static bool IsLoaded {
		get; private set;
	}
	
	static DataStorage() {
		// Outside the "Start" scene, the first access to any member triggers the load.
		if (!UnityEngine.Application.loadedLevelName.Equals("Start")) {
			Load();
		}
	}
	
	// ================================================================================
	// PUBLIC METHODS
	// --------------------------------------------------------------------------------
	public static void Load() {
		_units = Data.Storage.Get<Data.UnitList>();
		_worlds = LoadFile<Data.WorldList>();
		_objectives = LoadFile<Data.ObjectiveList>();
		_equipment = LoadFile<Data.EquipmentList>();
		_props = Data.Storage.Get<Data.PropList>();
		_assets = Data.Storage.Get<Data.AssetList>();
		_consumables = LoadFile<Data.ConsumableList>();
		_configuration = LoadFile<Data.Configuration>();
		_achievements = LoadFile<Data.Achievements>();

		// Missing files leave null here; empty instances replace them so the LoadPrefsData calls
		// below and later readers never see null.
		if (_units == null) { _units = new Data.UnitList(); }
		if (_worlds == null) { _worlds = new Data.WorldList(); }
		if (_objectives == null) { _objectives = new Data.ObjectiveList(); }
		if (_equipment == null) { _equipment = new Data.EquipmentList(); }
		if (_props == null) { _props = new Data.PropList(); }
		if (_assets == null) { _assets = new Data.AssetList(); }
		if (_consumables == null) { _consumables = new Data.ConsumableList(); }
		if (_configuration == null) { _configuration = new Data.Configuration(); }
		if (_achievements == null) { _achievements = new Data.Achievements(); }
		
		// Runs after the null fallbacks so persisted player state is applied to whatever data was
		// loaded.
		_worlds.LoadPrefsData();
		_equipment.LoadPrefsData();
		_consumables.LoadPrefsData();
		_achievements.LoadPrefsData();
		
		// Set last, only after every list exists and prefs have been applied.
		IsLoaded = true;
	}
	
	public static Data.Level GetLevel(int id) {
		return LoadFile<Data.Level>(id);
	}
	
	public static Data.Environment GetEnvironment(int id) {
		var env = Data.Storage.Get<Data.Environment>(id);
		// Falls back to the configured default environment, which may itself be missing, so null
		// is still possible.
		if (env == null) {
			env = Data.Storage.Get<Data.Environment>(_configuration.DefaultEnvironmentId);
		}
		return env;
	}
	
	public static T LoadFile<T>() where T : new() {
		var json = LoadHistoryFile(typeof(T).Name);
		// An empty or missing history copy falls back to Resources; e.g. EquipmentList reads
		// history file "EquipmentList" or else Data/EquipmentList.
		return string.IsNullOrEmpty(json) ? Data.Storage.Get<T>() : FFJson.Json.Deserialize<T>(json);
	}
	
	public static T LoadFile<T>(string filename) where T : new() {
		var json = LoadHistoryFile(filename);
		return string.IsNullOrEmpty(json) ? Data.Storage.Get<T>(filename) : FFJson.Json.Deserialize<T>(json);
	}
	
	public static T LoadFile<T>(int id) where T : new() {
		// The history name is the type name plus the id, e.g. "Level3", matching the Resources
		// file Data/Level/Level3.
		var json = LoadHistoryFile(typeof(T).Name + id);
		return string.IsNullOrEmpty(json) ? Data.Storage.Get<T>(id) : FFJson.Json.Deserialize<T>(json);
	}
	
	private static string LoadHistoryFile(string filename) {
		var history = MonoSingleton<WebBackendFileHistory>.Instance;
		
		if (history != null && history.Use) {
			var backupFile = history.GetFile(filename);
			// A copy is used only if the history singleton exists and is in use, the file exists,
			// and its LocalVersion is above 0; otherwise an empty string is returned.
			if (backupFile != null && backupFile.Exists() && backupFile.LocalVersion > 0) {
				return backupFile.Load();
			}
		}
		
		return string.Empty;
	}
}
