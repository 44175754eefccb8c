/*
 * Consumable that adds a modifier to one stat of player 0 on Apply and removes it on Clear. The
 * modifier's type comes from _modType, and its amount comes from the Mod field at the current
 * skill level.
 */
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class ConsumableAxeModifier : Consumable
    {
        [PANote("Fields: Mod"), SerializeField, Header("Stat to modify")]
        private EUnitStat _statToModify = EUnitStat.AttackSpeed;

        /// <summary>
        /// Multiplication unless the data sets another type.
        /// </summary>
        [SerializeField, Header("Modifier type")]
        private Modifier.ModType _modType = Modifier.ModType.Multiplication;

        /// <summary>
        /// Holds the instance added in Apply so that Clear can pass that same object to
        /// RemoveModifier.
        /// </summary>
        private Modifier modifier;

        public ConsumableAxeModifier()
        {
        }

        public EUnitStat StatToModify
        {
            get { return _statToModify; }
        }

        public Modifier.ModType ModType
        {
            get { return _modType; }
        }

        public override void Apply()
        {
            base.Apply();

            Game game = MonoSingleton<Game>.Instance;

            // Without a running Game, the base state event has already fired but no modifier is
            // added.
            if (game == null)
                return;

            UnitController controller = game.GetPlayer(0);
            Value stat = controller.Stats.Get(_statToModify);

            if (stat != null)
            {
                // The field value acts as a percentage: Mod 20 at the current level gives 1 + 20 ×
                // 0.01 = 1.2. A missing key or level yields GetFieldValue's fallback of 1, giving
                // 1.01.
                modifier = new Modifier(_modType, 1f + (GetFieldValue("Mod", GetSkillLevel()) * 0.01f), false);
                stat.AddModifier(modifier);
            }
            else
                Debug.LogWarning("Missing unit stats <" + _statToModify + ">");
        }


        public override void Clear()
        {
            base.Clear();

            Game game = MonoSingleton<Game>.Instance;

            if (game == null)
                return;

            UnitController controller = game.GetPlayer(0);
            // The stat is looked up again by _statToModify, so that setting must match the one
            // used in Apply for the removal to reach the right stat.
            Value stat = controller.Stats.Get(_statToModify);

            if (stat != null) stat.RemoveModifier(modifier);
        }
    }
}
