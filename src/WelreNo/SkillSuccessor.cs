/*
 * Models each unit's skill tree. A SkillSuccessor names a skill model and the requirements for
 * taking it, and its children are the next choices. A SkillSlot walks that tree, holding the
 * current node, the choices after it and the live Skill. Skills owns the slots and runs their
 * skills and the active skill instances each frame. At Start, Skills resolves every tree from
 * names into skill models and condition objects, and then each slot picks its starting skill.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo.Conditions.SkillSuccessor;

namespace WelreNo
{
    [System.Serializable]
    public class SkillSuccessor
    {
        public string skillTypeName;
        public SkillSuccessorConditionsValidator requirements;   // This skill need to have this criterias validate to able to activate it.
        public List<SkillSuccessor> skills;

        public ScriptEngine.SkillModel skillModel { get; private set; }

        public SkillSuccessor()
        {
            requirements = new SkillSuccessorConditionsValidator();
            skills = new List<SkillSuccessor>();
        }

        public void RecastChildren()
        {
            // Fills the model from the GameManager by name, then does the same for the whole
            // subtree, depth first.
            this.skillModel = Singleton<GameManager>.Instance.GetSkillModelReferenceFromName(this.skillTypeName);
            this.RecastValidator();

            foreach (SkillSuccessor ss in this.skills)
                ss.RecastChildren();
        }

        public void RecastValidator()
        {
            // A copy is taken first because the list is cleared and refilled. Each entry is
            // replaced by a new object of the class named in type, filled from its data bytes by
            // that class's Unserialize. Type.GetType without an assembly name searches only the
            // calling assembly and the core library; a name it cannot find yields null, and
            // CreateInstance then throws.
            SkillSuccessorCondition[] conds = this.requirements.conditions.ToArray();
            this.requirements.conditions.Clear();
            foreach (SkillSuccessorCondition cond in conds)
            {
                System.Type t = System.Type.GetType(cond.type);
                SkillSuccessorCondition s = System.Activator.CreateInstance(t) as SkillSuccessorCondition;
                s.Unserialize(cond.data);
                this.requirements.conditions.Add(s);
            }
        }
    }

    [System.Serializable]
    public class SkillSlot
    {
        public bool instantiateAtStart;
        public SkillSuccessor currentSkillSuccessor;
        public List<SkillSuccessor> currentSkills;
        public ScriptEngine.Skill skill;
        public List<SkillSuccessor> rootSkills;

        public SkillSlot()
        {
            instantiateAtStart = false;
            skill = null;
            rootSkills = new List<SkillSuccessor>();
        }

        public void Init(Unit u)
        {
            // Every slot starts at the shared empty successor, with the root skills as its
            // choices.
            this.currentSkillSuccessor = Skills.nullSuccessor;
            this.currentSkills = this.rootSkills;

            // Recursively cast the skillTypeName's into dedicated skill objects.
            foreach (SkillSuccessor ss in this.rootSkills)
                ss.RecastChildren();

            // A slot with exactly one root and instantiateAtStart takes that root at once and
            // skips the save.
            if (this.instantiateAtStart && this.rootSkills.Count == 1)
            {
                this.UpgradeSkill(this.rootSkills[0], u);
                return;
            }

            // The save string is split on '&' and needs more than two parts; the second part lists
            // display names separated by commas. For "x&Fire,Ice&y", Fire is tried before Ice, and
            // the first name matching a root skill is taken, which ends the search.
            string strsavefile = PlayerPrefs.GetString("save");
            string[] tabValue = strsavefile.Split('&');

            if (tabValue.Length > 2)
            {
                string[] tabSkills = tabValue[1].Split(',');

                foreach (string s in tabSkills)
                {
                    foreach (SkillSuccessor ss in rootSkills)
                    {
                        if (ss.skillModel.displayName.Equals(s))
                        {
                            UpgradeSkill(ss, u);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies every requirement without calling Check, for example spending a ConsummablePoint
        /// point. The chosen node's children then become the slot's choices, and the old Skill is
        /// exited before a new one is built and entered.
        /// </summary>
        public void UpgradeSkill(SkillSuccessor ss, Unit u)
        {
            // Apply conditions from skill model and update skill data.
            foreach (SkillSuccessorCondition ssc in ss.requirements.conditions)
                ssc.Apply(u);

            this.currentSkillSuccessor = ss;
            this.currentSkills = ss.skills;

            if (this.skill != null)
                this.skill.OnExit();

            this.skill = new ScriptEngine.Skill(this.currentSkillSuccessor.skillModel, u);
            this.skill.OnEnter();
        }
    }

    [RequireComponent(typeof(Unit))]
    public class Skills : MonoBehaviour
    {
        /// <summary>
        /// Static, so all Skills components share it, and each Start replaces it with a new empty
        /// successor.
        /// </summary>
        public static SkillSuccessor nullSuccessor; // so the starting is consistent
        public List<SkillSlot> slots;

        public List<ScriptEngine.SkillInstance> skillInstances { get; private set; }

        void Reset()
        {
            this.slots = new List<SkillSlot>();
        }

        void Start()
        {
            nullSuccessor= new SkillSuccessor();
            // Must exist before AllocateSkills, because building a passive Skill adds an instance
            // to it.
            this.skillInstances = new List<ScriptEngine.SkillInstance>();
            AllocateSkills();
        }

        void Update()
        {
            // Skills update before instances, so an instance created by a finished cast also
            // updates this frame.
            foreach (SkillSlot ss in this.slots)
            {
                if (ss.skill != null)
                    ss.skill.Update();
            }

            // Walks backwards so that removing index i does not skip the entry after it.
            for (int i = skillInstances.Count - 1; i >= 0; i--)
            {
                ScriptEngine.SkillInstance si = skillInstances[i];
                si.Update();
                if (!si.alive)
                    DelSkillInstance(i);
            }
        }

        public void OnGUIFocused()
        {
            // Escape cancels the cast of every slot whose model is manually cancelable.
            if (Input.GetButton("Escape"))
            {
                foreach (SkillSlot ss in slots)
                {
                    if (ss.skill != null && ss.skill.model.manuallyCancelable)
                        ss.skill.CancelCast();
                }
            }
        }

        public void AddSkillInstance(ScriptEngine.Skill s, Vector3 p, Unit t)
        {
            ScriptEngine.SkillInstance si = new ScriptEngine.SkillInstance(s, p, t);
            // OnEnter runs before the instance joins the list, and DelSkillInstance calls OnLeave
            // before removal, which keeps the skill's instancesAlive count in step.
            si.OnEnter();
            this.skillInstances.Add(si);
        }

        public void DelSkillInstance(int i)
        {
            this.skillInstances[i].OnLeave();
            this.skillInstances.RemoveAt(i);
        }

        void AllocateSkills()
        {
            Unit u = GetComponent<Unit>();
            for (int i = 0; i < this.slots.Count; ++i)
            {
                slots[i].Init(u);
            }
        }
    }
}
