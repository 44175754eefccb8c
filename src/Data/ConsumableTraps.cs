namespace Data {
	[System.Serializable]
	public class ConsumableTraps : Consumable {
		[UnityEngine.HeaderAttribute("Asset Id")]
		[UnityEngine.SerializeField, PANote("Fields: Count (Max: LaneCount)", false)]
		private int _assetId = 75;

		public int AssetId {
			get { return _assetId; }
		}
		
		/// <summary>
		/// Returns early when the pool already exists, so the asset is instantiated only once per
		/// pool id.
		/// </summary>
		public override System.Collections.IEnumerator Setup(ConsumableLoader loader) {
			IsLoading = true;
			if (Pool.Has(EquipmentAbilityControlDrop.GetPoolId(_assetId))) {
				IsLoading = false;
				yield break;
			}
			
			// load asset and add it to the pool. The poolable componant must have a Hashcode (Id)
			var asset = DataStorage.Assets.Get(_assetId);
			var assetObj = AssetLoader.Get(asset);
			var obj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(assetObj);
			obj.name = assetObj.name;
			// Parented under the level controller so the template object lives with the level.
			obj.transform.parent = MonoSingleton<LevelController>.Instance.transform;
			
			var poolable = obj.GetComponent<MonoPoolable>();
			if (poolable == null) {
				poolable = obj.AddComponent<MonoPoolable>();
			}
			// The pool is keyed by this hash, so it must match the id used by Pool.Has and
			// Pool.Get.
			poolable.SetHashCode(EquipmentAbilityControlDrop.GetPoolId(_assetId));
			// The instantiated object serves as the pool template and is hidden right after the
			// pool is created.
			Pool.Create(poolable, 12, true);
			obj.SetActive(false);
			
			IsLoading = false;
		}
		
		public override void Apply() {
			base.Apply();
			var levelController = MonoSingleton<LevelController>.Instance;
			var level = levelController.CurrentLevel;
			var xPos = DataStorage.Configuration.TrapXPosition;
			var yDistance = level.LaneYDistance;
			var hashCode = EquipmentAbilityControlDrop.GetPoolId(_assetId);
			
			// Count comes from the skill level and is capped at the lane count, so there is at
			// most one trap per lane.
			var trapCount = (int) GetFieldValue("Count", GetSkillLevel());
			if (trapCount > level.LaneCount) {
				trapCount = level.LaneCount;
			}
			
			// gather strikable units
			var strikableUnits = GetStrikableUnits();
			
			// create traps for a number of units
			var unitCount = UnityEngine.Mathf.Min(strikableUnits.Length, trapCount);
			var laneUsed = new bool[level.LaneCount];
			for (var i = 0; i < unitCount; i += 1) {
				var unitController = strikableUnits[i];
				// An empty pool skips the unit, but unitCount is still subtracted later, so that
				// trap is not placed in the fill pass either.
				var trap = Pool.Get(hashCode);
				if (trap == null) {
					continue;
				}
				
				// store trap
				trap.IsPersistent = true;
				var poolable = trap as MonoPoolable;
				
				// calc yPosition of trap based on the unit beeing trapped
				var yPosition = unitController.transform.position.y;
				// Turns the unit's y into a lane index, for example start 0, distance 2, y 4.1
				// gives lane 2. A y outside the lanes gives an index outside laneUsed.
				var lane = UnityEngine.Mathf.RoundToInt((yPosition - level.LaneYStartPosition) / level.LaneYDistance);
				laneUsed[lane] = true;
				
				// set final position
				if (poolable != null) {
					poolable.transform.position = new UnityEngine.Vector2(xPos, yPosition);
				}
			}
			// Whatever remains is placed in lanes that have no trap yet, starting from the lowest
			// index.
			trapCount -= unitCount;
			
			// and fill the rest
			for (var i = 0; trapCount > 0 && i < laneUsed.Length; i += 1) {
				if (laneUsed[i]) {
					continue;
				}
				
				var trap = Pool.Get(hashCode);
				if (trap == null) {
					continue;
				}
				
				trap.IsPersistent = true;
				var poolable = trap as MonoPoolable;
				// Lane i sits at LaneYStartPosition + i * LaneYDistance, the inverse of the
				// rounding used above.
				var yPosition = level.LaneYStartPosition + (i * yDistance);
				
				if (poolable != null) {
					poolable.transform.position = new UnityEngine.Vector2(xPos, yPosition);
				}
				
				trapCount -= 1;
			}
		}
		
		/// <summary>
		/// Returns units that are alive, on screen and not already affected by a power, sorted by
		/// ascending x.
		/// </summary>
		private UnitController[] GetStrikableUnits() {
			var units = Pool.GetAllUsed<UnitController>();
			var strikable = new System.Collections.Generic.List<UnitController>(units.Length);
			for (var i = 0; i < units.Length; i += 1) {
				var unit = units[i];
				var control = unit.Controls as AiControls;
				
				// determine whether or not the target is valid
				if (control != null && control.State == AiControls.EState.Alive && unit.Animator.IsOnScreen && !control.IsAffectedByPower) {
					strikable.Add(unit);
				}
			}
			
			strikable.Sort(delegate (UnitController uc0, UnitController uc1) {
				return uc0.transform.position.x.CompareTo(uc1.transform.position.x);
			});
			
			return strikable.ToArray();
		}
	}
}
