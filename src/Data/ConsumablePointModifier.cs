/*
 * Consumable that, on Apply, adds a point scale factor to the current session statistics. The
 * factor is 1 plus globalScaleValue times the Scale field at the skill level, times 0.01, so a
 * globalScaleValue of 1 and a Scale of 10 give 1.1.
 */
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class ConsumablePointModifier : Consumable
    {
        [PANote("Fields: Scale"), SerializeField, Header("Scale value in percentages")]
        private float globalScaleValue = 1f;

        public ConsumablePointModifier()
        {
        }

        public override void Apply()
        {
            base.Apply();

            GameSessionStatistics statistics = MonoSingleton<Game>.Instance.Statistics;

            if (statistics == null)
                return;

            statistics.Points.AddScalePoints(1f + (globalScaleValue * GetFieldValue("Scale", GetSkillLevel()) * 0.01f));
        }
    }
}
