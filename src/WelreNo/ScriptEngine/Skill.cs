/*
 * Holds the runtime state of one skill equipped on a unit. It turns the model's range, area,
 * cooldown and cast time into modifiable stats, tracks the cooldown and cast timers, and spawns
 * SkillInstance objects through the unit's Skills component. UpgradeSkill constructs it and calls
 * OnEnter to create the preview, range feedback and input context; OnFocus and OnBlur show or hide
 * them. Cast starts a cast, and Update, called each frame by Skills, counts the timers down and
 * creates the instance when the cast time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNo.ScriptEngine
{
    public class Skill
    {
        /// <summary>
        /// SkillInstance.OnEnter raises this and OnLeave lowers it; CreateInstance compares it with
        /// the model's maxInstances.
        /// </summary>
        public int instancesAlive;

        public GameManager gameManager { get; private set; }
        public GUIManager GUIManager { get; private set; }
        public SkillModel model { get; private set; }
        public Unit unit { get; private set; }
        public GameObject preview { get; private set; }
        public GameObject rangeFeedback { get; private set; }
        public InputContext inputContext { get; private set; }

        public StatModifier range { get; private set; }
        public StatModifier AOE { get; private set; }
        public StatModifier cooldown { get; private set; }
        public StatModifier castTime { get; private set; }

        /// <summary>
        /// Counts down every frame and may go negative; CanFocus treats any positive value as still
        /// cooling down.
        /// </summary>
        public float cooldownRemaining { get; private set; }
        public float castTimeRemaining { get; private set; }
        public bool mustCast { get; private set; }
        public bool autoCast { get; private set; }
        public Vector3 position { get; private set; }
        public Unit target { get; private set; }

        /// <summary>
        /// The unit.skills.skillInstances list must already exist, because a non-activable model
        /// adds its instance here; Skills.Start creates that list before AllocateSkills.
        /// </summary>
        public Skill(SkillModel _model, Unit _unit)
        {
            this.GUIManager = Singleton<GUIManager>.Instance;
            this.gameManager = Singleton<GameManager>.Instance;
            this.model = _model;
            this.unit = _unit;
            this.instancesAlive = 0;
            this.cooldownRemaining = 0.0f;
            this.castTimeRemaining = 0.0f;
            this.mustCast = false;
            this.autoCast = false;

            this.range = new StatModifier(0.0f, Constants.maxRange, this.model.range);
            this.AOE = new StatModifier(0.0f, 10000.0f, this.model.AOE);
            this.cooldown = new StatModifier(0.0f, Constants.maxCooldown, this.model.cooldown);
            this.castTime = new StatModifier(0.0f, Constants.maxCastTime, this.model.castTime);

            // Passive skills are instanced right away.
            if (!this.model.activable && !this.autoCast)
                this.unit.skills.AddSkillInstance(this, Vector3.zero, this.unit);
        }

        /// <summary>
        /// Update calls this when a cast completes. The list is scanned from the front, and
        /// AddSkillInstance appends, so the first entry owned by this skill is its oldest. Removing
        /// it lowers instancesAlive through OnLeave before the new instance raises it again.
        /// </summary>
        public void CreateInstance(Vector3 pos, Unit t)
        {
            // Remove the oldest instance when the limit is reached.
            if (this.model.maxInstances != 0 && this.instancesAlive == this.model.maxInstances)
            {
                for (int i = 0; i < this.unit.skills.skillInstances.Count; ++i)
                {
                    if (this.unit.skills.skillInstances[i].skill == this)
                    {
                        this.unit.skills.DelSkillInstance(i);
                        break;
                    }
                }
            }

            if (this.model.instanceAudio != null)
                Singleton<AudioPool>.Instance.Play(this.unit.transform.position, this.model.instanceAudio, this.gameManager.gameConfigs.skillAudioAgentModel);

            this.unit.skills.AddSkillInstance(this, pos, t);
        }

        /// <summary>
        /// Each object is created inactive and linked back to this skill; the input context is a
        /// clone whose data points back to this skill.
        /// </summary>
        public void OnEnter()
        {
            if (this.model.preview != null)
            {
                this.preview = Object.Instantiate(this.model.preview) as GameObject;
                this.preview.GetComponent<Preview>().skill = this;
                this.preview.SetActive(false);
            }

            if (this.model.rangeFeedback != null)
            {
                this.rangeFeedback = Object.Instantiate(this.model.rangeFeedback) as GameObject;
                this.rangeFeedback.GetComponent<RangeFeedback>().skill = this;
                this.rangeFeedback.SetActive(false);
            }

            if (this.model.inputContext != null)
            {
                this.inputContext = (InputContext)this.model.inputContext.Clone();
                this.inputContext.data = this;
            }
        }

        public void OnExit()
        {
            if (this.preview != null)
                Object.Destroy(this.preview);

            if (this.rangeFeedback != null)
                Object.Destroy(this.rangeFeedback);
        }

        /// <summary>
        /// With a preview, focusing only shows it, scaled by AOE on x and z when AOE is positive,
        /// together with the range feedback and the input context. It does nothing if the preview
        /// is already active.
        /// </summary>
        public void OnFocus()
        {
            if (this.preview != null)
            {
                if (!this.preview.activeSelf)
                {
                    this.preview.SetActive(true);

                    if ((float)this.AOE > 0.0f)
                        this.preview.transform.localScale = new Vector3((float)this.AOE, 1.0f, (float)this.AOE);

                    if (this.rangeFeedback != null)
                        this.rangeFeedback.SetActive(true);

                    if (this.inputContext != null)
                        this.GUIManager.AddInputContext(this.inputContext);
                }
            }
            else if (this.CanCast(this.unit.transform.position, null))
            {
                // Skills without preview are cast on the unit itself.
                this.Cast(this.unit.transform.position, null);
            }
        }

        /// <summary>
        /// Deactivation is left to the Preview and RangeFeedback components through their
        /// toDeactivate flag.
        /// </summary>
        public void OnBlur()
        {
            if (this.preview != null)
                this.preview.GetComponent<Preview>().toDeactivate = true;

            if (this.rangeFeedback != null)
                this.rangeFeedback.GetComponent<RangeFeedback>().toDeactivate = true;
        }

        /// <summary>
        /// A cast in progress is cancelled as soon as the model's CanFocus refuses. Otherwise the
        /// cast time counts down, and when it reaches zero the on-cast states are removed and the
        /// instance is created at the stored position and target.
        /// </summary>
        public void Update()
        {
            if (this.autoCast)
                this.model.UpdateAutoCast(this);

            this.cooldownRemaining -= GameManager.deltaTime;

            if (this.mustCast)
            {
                if (!this.model.CanFocus(this))
                {
                    this.CancelCast();
                    return;
                }

                this.castTimeRemaining -= GameManager.deltaTime;
                if (this.castTimeRemaining <= 0.0f)
                {
                    this.CancelCast();
                    this.CreateInstance(this.position, this.target);
                }
            }
        }

        public bool CanCast(Vector3 pos, GameObject t)
        {
            if (!this.CanFocus() || !this.model.CanCast(this.unit, pos, t))
                return false;

            // Unit filters may change the range, and squaring it lets the check compare squared
            // distances without a square root. Example: a range of 5 gives 25, so a point 3 and 4
            // units away (squared distance 25) is in range. A stat range of 0, checked before
            // filtering, means no limit.
            float maxRange = this.unit.filters.OnSkillRange((float)this.range);
            maxRange *= maxRange;
            return (float)this.range == 0.0f || (this.unit.transform.position - pos).sqrMagnitude <= maxRange;
        }

        /// <summary>
        /// Removes the on-cast states and stops the cast; the cooldown and the points already spent
        /// by Cast stay spent.
        /// </summary>
        public void CancelCast()
        {
            this.unit.DelStates(this.model.onCastStates);
            this.mustCast = false;
        }

        /// <summary>
        /// Fails for non-activable models, during cooldown, when the model refuses, or when the
        /// unit cannot pay a cost.
        /// </summary>
        public bool CanFocus()
        {
            if (!this.model.activable || this.cooldownRemaining > 0.0f || !this.model.CanFocus(this))
                return false;

            // The unit needs enough points to pay every consumption.
            foreach (ConstPointsQuantifier cpq in this.model.values)
            {
                foreach (PointsQuantifier pq in this.unit.defendHandler.pointsQuantifiers)
                {
                    // Only the first quantifier with the cost's index is checked, and a cost whose
                    // index the unit lacks is ignored. Example: a cost of 10 against 7 points
                    // fails.
                    if (cpq.index == pq.index)
                    {
                        if (pq.value >= (float)cpq.value)
                            break;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Does not test CanCast itself; OnFocus checks it first. Cast time and cooldown go through
        /// the unit's filters, the cost is paid at once, and the instance only appears when Update
        /// finishes the cast time.
        /// </summary>
        public void Cast(Vector3 pos, GameObject t)
        {
            if (this.model.castAudio != null)
                Singleton<AudioPool>.Instance.Play(this.unit.transform, this.model.castAudio, this.gameManager.gameConfigs.skillAudioAgentModel);

            this.castTimeRemaining = this.unit.filters.OnSkillCastTime((float)this.castTime);
            this.cooldownRemaining = this.unit.filters.OnSkillCooldown((float)this.cooldown);
            this.mustCast = true;
            this.position = pos;

            if (t != null)
                this.target = t.GetComponent<Unit>();

            this.ConsumesPointsQuantifiers();
            this.unit.AddStates(this.model.onCastStates);
        }

        /// <summary>
        /// Subtracts each cost from the first quantifier with the same index, matching the lookup
        /// in CanFocus; a cost with no matching quantifier is skipped.
        /// </summary>
        private void ConsumesPointsQuantifiers()
        {
            foreach (ConstPointsQuantifier cpq in this.model.values)
            {
                List<PointsQuantifier> pqs = this.unit.defendHandler.pointsQuantifiers;
                for (int i = 0; i < pqs.Count; ++i)
                {
                    if (cpq.index == pqs[i].index)
                    {
                        pqs[i].Add(-(int)cpq.value);
                        break;
                    }
                }
            }
        }
    }
}
