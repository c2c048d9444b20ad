using UnityEngine;
using System.Collections.Generic;

namespace WelreNo.ScriptEngine
{
    /// <summary>
    /// Base data for a skill; each Skill built from it keeps its own StatModifiers seeded from
    /// range, AOE, cooldown and castTime.
    /// </summary>
    [System.Serializable]
    public abstract class SkillModel : Script
    {
        public string displayName;
        [Multiline(3)]
        public string description;
        [Range(Constants.minLevel, Constants.maxLevel)]
        public int level;
        public bool activable;                              // Can the user trigger its use via a shortcut ?
        public bool autoCastable;
        public bool manuallyCancelable;
        [Tooltip("0=Infinity")]
        public byte helpBoxMaxInstances;                    // For inspector use only.
        /// <summary>
        /// 0 means no limit; once reached, casting again drops the unit's oldest instance of this
        /// skill.
        /// </summary>
        [Range(0.0f, Constants.maxInstances)]
        public int maxInstances;

        /// <summary>
        /// 0 disables the range check, so the skill can target any position.
        /// </summary>
        [Range(0.0f, Constants.maxRange)]
        public float range;
        /// <summary>
        /// Only used when above 0, to scale the preview on X and Z.
        /// </summary>
        [Range(0.0f, 10000.0f)]
        public float AOE;
        [Range(0.0f, Constants.maxCooldown)]
        public float cooldown;
        [Range(0.0f, Constants.maxCastTime)]
        public float castTime;
        [CustomSettingFlags(CustomSetting.State)]
        public int onCastStates;                // The unit will have this states while cast is effective.
        public GameObject preview;              // It always follow the mouse, used to give a feedback of target position to the user.
        public GameObject rangeFeedback;        // Ray like feedback to show the range is up (range > 0).
        public Texture2D icon;
        public AudioClip castAudio;             // Sound of shooting
        public AudioClip instanceAudio;         // Sound of the instance of the skill

        [HideInInspector]
        public bool dirty;

        [HelpBox("Consumptions:", MessageType.Info)]
        public byte helpBoxValues;              // For inspector use only.
        /// <summary>
        /// Costs paid on cast; each entry is matched to the unit's points by index.
        /// </summary>
        public List<ConstPointsQuantifier> values;

        public InputContext inputContext;

        public SkillModel() { values = new List<ConstPointsQuantifier>(); }

        public virtual void UpdateAutoCast(Skill skill) { }
        public virtual bool CanFocus(Skill skill) { return true; }
        /// <summary>
        /// Extra cast check run after the base cooldown, activable and cost checks.
        /// </summary>
        public virtual bool CanCast(Unit caster, Vector3 position, GameObject target) { return true; }
        /// <summary>
        /// Returning false ends a timed instance on its next update.
        /// </summary>
        public virtual bool CanInstance(Skill skill) { return true; }
    }
}
