/*
 * Central scene object that holds game-wide settings, registries and the game clock. Awake builds
 * spatial bounds and an octree from the positions of Ground- and Building-tagged objects and
 * creates the AStar with this manager. It also sets up the selection, unit and interaction lists,
 * attaches one component per SkillModel subclass, gives each team its own ally bit, drops null
 * heroes and runs the private _Awake through reflection. Each LateUpdate advances a scaled static
 * clock, passes every newly appended UnitInteraction once to its origin's and target's hooks, and
 * deactivates the objects queued in toDisable. Team flags map back to teams by the index of their
 * highest set bit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using OctreeSearch;
using AStarSearch;
using WelreNo.ScriptEngine;
using System.Linq;

namespace WelreNo
{
    [ExecuteInEditMode]
    public class GameManager : Singleton<GameManager>
    {
        // Skill models cast these to int for AOEDamage.Position: Physical is 0, Myself.
        public enum DamageTypes
        {
            Physical
        }
        // Skill models cast these to int for InstantiateGameObject.Position: NotSet is 0,
        // MyPosition, and AllyHero is 1, FollowMe (the effect follows the casting hero).
        public enum TargetTypes
        {
            NotSet,
            AllyHero
        }
        /// <summary>
        /// unitInteractionsCapacity is used only as the starting capacity of unitInteractions in
        /// Awake.
        /// </summary>
        [Serializable]
        public class GameConfigs
        {
            [Tooltip("Initial allocation capacity at start.")]
            public byte unitInteractionsCapacityTooltip;
            public int unitInteractionsCapacity = 2048;
            public int skillAudioAgentModel;
            [CustomSettingFlags(CustomSetting.State)]
            public int deadState;
        }
        [Serializable]
        public class UnitDefaultSettings
        {
            [CustomSettingFlags(CustomSetting.Team)]
            public int team;
            [CustomSettingFlags(CustomSetting.State)]
            public int states;
            public float sightRange;

            public bool destroyOnDeath;
        }
        [Serializable]
        public class AttackHandlerDefaultSettings
        {
            public float attackHandlerRange;
            public float attackHandlerAngle;
            public float attackHandlerDamage;
            public float attackHandlerCooldown;
            public float attackHandlerMaxAmmo;
            [CustomSettingFlags(CustomSetting.State)]
            public int attackHandlerBlockedByAnyTargetStates;
            [CustomSettingFlags(CustomSetting.Tag)]
            public int attackHandlerRequireAllTargetTags;
            [CustomSettingFlags(CustomSetting.Tag)]
            public int attackHandlerAttackTags;
        }

        [Serializable]
        public class DefendHandlerDefaultSettings
        {
            public float defendHandlerArmor;
            [CustomSettingFlags(CustomSetting.Tag)]
            public int defendHandlerTags;
        }

        [Serializable]
        public class MoveHandlerDefaultSettings
        {
            public float moveHandlerSpeed;
            public float moveHandlerAcceleration;
            public float moveHandlerLateralAcceleration;
            public float moveHandlerCollisionRadius;
            public int moveHandlerMaskLayerMove;
            [CustomSettingFlags(CustomSetting.State)]
            public int moveHandlerBlockedByAnyStates;
        }

        [Serializable]
        public class Turret
        {
            public GameObject preview;
            public GameObject gameObject;
            public GUIContent content;
            public int cost;
        }

        [Serializable]
        public class AudioSources
        {
            public int skillAudioAgentModel;
            public AudioSource selectionTurret;
            public AudioSource newTurret;
            public AudioSource sellTurret;
            public AudioSource selectSkill;
            public AudioSource nextWaveWarning;
            public AudioSource readyWave;
            public AudioSource missileReady;
            public AudioSource earthquakeReady;
            public AudioSource clickMenu;
            public AudioSource hoverMenu;
        }

        [Serializable]
        public class SellSettings
        {
            [Range(0f, 1f)]
            public float sellRate;
            public Material towerOn;
            public Material towerOff;
        }

        [Serializable]
        public class GraphicSettings
        {
            public Texture2D backgroundInterface;
            public Texture2D backgroundOpaquePopup;
            public Texture2D backgroundPopup;
            public Texture2D backgroundTurrets;
            public Texture2D backgroundTurretsPopup;
            public Texture2D backgroundSkills;
            public Texture2D frameChoosen;
            public Texture2D frameNotChoosen;
            public Texture2D frameNotYetChoosen;
            public Texture2D backgroundButton;
            public Texture2D backgroundHoverButton;
            public Texture2D captureBar;
            public Texture2D levelUp;
            public Texture2D skillPlaceHolder;
            public Texture2D backgroundPQ;
            public Texture2D victoryImage;
            public Texture2D defeatImage;
            public Texture2D attackDamageIcon;
            public Texture2D attackSpeedIcon;
            public Texture2D attackRangeIcon;
            public Texture2D moveSpeedIcon;
            public Texture2D selectedHero;
            public Texture2D headQuarterHalfWireframe;
        }

        [ResourceManagerConnector]
        public int playerResourceManagerConnector;

        /**
        * Static fields that is accessible in all the system
        */
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        /// <summary>
        /// Per-axis (x, y, z) bounds over the Ground and Building positions. If no such objects
        /// exist they stay at negative and positive infinity.
        /// </summary>
        public float[] xyzMax { get; private set; }
        public float[] xyzMin { get; private set; }
        public Octree octree { get; private set; }
        public AStar astar { get; private set; }

        /// <summary>
        /// Awake creates a single selection list; GUIManager walks every list here to draw the
        /// skills of selected units.
        /// </summary>
        public List<Unit>[] selectionsUnits { get; private set; }
        public List<Unit> units { get; private set; }
        public SkillModel[] skillModels { get; private set; }
        /// <summary>
        /// Entries are processed once, in order, tracked by lastInteractionCheckIndex. This class
        /// never removes them, so indices stay valid across frames.
        /// </summary>
        public List<UnitInteraction> unitInteractions { get; private set; }
        /// <summary>
        /// Objects pushed here are deactivated at the end of the next LateUpdate.
        /// </summary>
        public Stack<GameObject> toDisable { get; private set; }

        [HelpBox("Default settings: (All default values are applied at construction/reset.)", MessageType.Info)]
        public byte gameConfigsHelpBox;
        public GameConfigs gameConfigs;
        public UnitDefaultSettings unitDefaultSettings;
        public AttackHandlerDefaultSettings attackHandlerDefaultSettings;
        public DefendHandlerDefaultSettings defendHandlerDefaultSettings;
        public MoveHandlerDefaultSettings moveHandlerDefaultSettings;
        public AudioSources audioSources;
        public SellSettings sellSettings;
        public GraphicSettings graphics;

        public Turret[] turrets;
        public Unit[] heroes;
        public Unit headQuarter;
        public LayerMask unitLayer;
        public LayerMask heroLayer;
        public LayerMask groundLayer;
        public GUISkin skin;

        public float timeScale = 1f;

        [CustomSettingFlags(CustomSetting.Team)]
        public int playerTeam;
        public bool multiSelection;
        public Unit[] startSelectedUnits;
        public List<Team> teams;

        [HideInInspector]
        public string[] teamNames;
        public List<Tag> tags;

        [HideInInspector]
        public string[] tagNames;
        public List<State> states;

        [HideInInspector]
        public string[] stateNames;
        public List<Characteristic> characteristics;

        [HideInInspector]
        public string[] characteristicNames;
        public List<PointsQuantifierModel> pointsQuantifiers;

        [HideInInspector]
        public string[] pointsQuantifierNames;

        public List<Resource> resources;
        public List<ResourceManager> resourceManagers;

        public List<MetaDataManager> metaDataManagers;

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. Only timeScale and
        /// the team, points-quantifier, tag and state collections are cleared here.
        /// </summary>
        void Reset()
        {
            this.timeScale = 1f;
            this.teams = new List<Team>();
            this.teamNames = new string[0];

            this.pointsQuantifiers = new List<PointsQuantifierModel>();
            this.pointsQuantifierNames = new string[0];

            this.tags = new List<Tag>();
            this.states = new List<State>();
            this.stateNames = new string[0];
        }

        /**
        * Game Manager Pseudo Constructor
        */
        void Awake()
        {
            // The singleton instance is set before anything else, so code that reads it during the
            // rest of Awake finds this object.
            GameManager.instance = this;

            GameManager.time = 0;
            this.xyzMax = new float[3];
            this.xyzMin = new float[3];
            this.octree = this.GenerateOctree();
            this.astar = new AStar(this);
            this.selectionsUnits = new List<Unit>[1];
            for (int i = 0; i < this.selectionsUnits.Length; ++i)
                this.selectionsUnits[i] = new List<Unit>();
            this.units = new List<Unit>();
            // Preallocates the interaction list to the configured capacity, which avoids regrowth
            // while it fills.
            this.unitInteractions = new List<UnitInteraction>(this.gameConfigs.unitInteractionsCapacity);
            this.lastInteractionCheckIndex = 0;
            this.toDisable = new Stack<GameObject>();
            this.AddComponentsSkillModels();

            // Each team counts as its own ally: team i gets bit i in allies. The mask i & 31 keeps
            // the shift within an int, so team 33 would get bit 1. GetTeam reverses this by
            // finding the highest set bit.
            for (int i = 0; i < this.teams.Count; ++i)
                this.teams[i].allies |= 1 << (i & 31);

            // Removes unassigned (null) hero slots, so the array can be walked without null
            // checks.
            this.heroes = this.heroes.Where(t => t != null).ToArray();

            // Looks up the private _Awake by name and calls it if it exists; here it creates
            // buildingCaptured and the skin helper object.
            MethodInfo m = this.GetType().GetMethod("_Awake", BindingFlags.Instance | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, null);
        }

        private int lastInteractionCheckIndex;
        /// <summary>
        /// With Time.deltaTime 0.02 and timeScale 0.5, deltaTime becomes 0.01 and time grows by
        /// that amount.
        /// </summary>
        void LateUpdate()
        {
            GameManager.deltaTime = Time.deltaTime;
            if (this.timeScale != 1f)
                GameManager.deltaTime *= this.timeScale;
            GameManager.time += GameManager.deltaTime;

            // Count is read again on every pass, so interactions appended by hooks during this
            // loop are also dispatched in the same frame.
            while (this.lastInteractionCheckIndex < this.unitInteractions.Count)
            {
                // The same interaction goes to both sides; a null origin or target is skipped.
                if (this.unitInteractions[this.lastInteractionCheckIndex].origin != null)
                    this.unitInteractions[this.lastInteractionCheckIndex].origin.hooks.OnInteraction(this.unitInteractions[this.lastInteractionCheckIndex]);
                if (this.unitInteractions[this.lastInteractionCheckIndex].target != null)
                    this.unitInteractions[this.lastInteractionCheckIndex].target.hooks.OnInteraction(this.unitInteractions[this.lastInteractionCheckIndex]);
                this.lastInteractionCheckIndex++;
            }
            // Deactivation is deferred to the end of LateUpdate; the stack pops objects in the
            // reverse order they were pushed.
            while (this.toDisable.Count > 0)
                this.toDisable.Pop().SetActive(false);
        }
        private Octree GenerateOctree()
        {
            Octree o;
            GameObject[] grounds = GameObject.FindGameObjectsWithTag("Ground");
            GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Building");
            this.xyzMax = new float[] { float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity };
            this.xyzMin = new float[] { float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity };
            foreach (GameObject g in grounds)
            {
                this.xyzMax[0] = Math.Max(this.xyzMax[0], g.transform.position.x);
                this.xyzMin[0] = Math.Min(this.xyzMin[0], g.transform.position.x);
                this.xyzMax[1] = Math.Max(this.xyzMax[1], g.transform.position.y);
                this.xyzMin[1] = Math.Min(this.xyzMin[1], g.transform.position.y);
                this.xyzMax[2] = Math.Max(this.xyzMax[2], g.transform.position.z);
                this.xyzMin[2] = Math.Min(this.xyzMin[2], g.transform.position.z);
            }
            foreach (GameObject g in obstacles)
            {
                this.xyzMax[0] = Math.Max(this.xyzMax[0], g.transform.position.x);
                this.xyzMin[0] = Math.Min(this.xyzMin[0], g.transform.position.x);
                this.xyzMax[1] = Math.Max(this.xyzMax[1], g.transform.position.y);
                this.xyzMin[1] = Math.Min(this.xyzMin[1], g.transform.position.y);
                this.xyzMax[2] = Math.Max(this.xyzMax[2], g.transform.position.z);
                this.xyzMin[2] = Math.Min(this.xyzMin[2], g.transform.position.z);
            }

            o = new Octree(this.xyzMax[0], this.xyzMin[0], this.xyzMin[1], this.xyzMax[1], this.xyzMax[2], this.xyzMin[2], 8);
            foreach (GameObject g in grounds)
                o.AddNode(g.transform.position.x, g.transform.position.y, g.transform.position.z, g ? true : false);
            foreach (GameObject g in obstacles)
                o.AddNode(g.transform.position.x, g.transform.position.y, g.transform.position.z, g ? true : false);

            return o;
        }

        /// <summary>
        /// No duplicate check: registering twice lists the unit twice, and UnregisterUnit then
        /// removes only one entry.
        /// </summary>
        public void RegisterUnit(Unit unit)
        {
            this.units.Add(unit);
        }

        public void UnregisterUnit(Unit unit)
        {
            this.units.Remove(unit);
        }

        /// <summary>
        /// Matches the short type name without namespace, exactly and case-sensitively; the first
        /// match wins, and no match throws MissingReferenceException.
        /// </summary>
        public SkillModel GetSkillModelReferenceFromName(string t)
        {
            foreach (SkillModel sm in this.skillModels)
                if (sm.GetType().Name.Equals(t))
                    return sm;
            throw new MissingReferenceException("Skill_Model " + t + " is missing.");
        }

        /// <summary>
        /// Binary search for the highest set bit. For flag 8: shifts by 16, 8 and 4 give 0; the
        /// shift by 2 gives 2, so index becomes 2; the shift by 1 gives 1, so index becomes 3, and
        /// teams[3] is returned. Flags 0 and 1 both give index 0, and multi-bit flags resolve to
        /// their highest bit.
        /// </summary>
        public Team GetTeam(int flagTeam)
        {
            int index = 0;
            for (int i = 16; i > 0; i >>= 1)
                if (flagTeam >> i != 0)
                {
                    flagTeam >>= i;
                    index += i;
                }
            return this.teams[index];
        }

        /// <summary>
        /// Adds one component per type that FindSubClassesOf returns, then collects every
        /// SkillModel component on this object, including any already attached.
        /// </summary>
        private void AddComponentsSkillModels()
        {
            IEnumerable<Type> models = Utility.FindSubClassesOf<SkillModel>();
            foreach (Type t in models)
                this.gameObject.AddComponent(t.UnderlyingSystemType);
            this.skillModels = this.gameObject.GetComponents<SkillModel>();
        }

        /// <summary>
        /// Coroutine, so it has to be started with StartCoroutine. It clears the unit's
        /// destroyOnDeath flag before waiting, then calls OnAlive and moves the unit to position.
        /// WaitForSeconds follows Unity's Time.timeScale, not this manager's timeScale.
        /// </summary>
        public IEnumerator Respawning(Unit unit, Vector3 position, float waitingTime)
        {
            unit.destroyOnDeath = false;
            yield return new WaitForSeconds(waitingTime);
            unit.OnAlive();
            unit.gameObject.transform.position = position;
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so every active GameObject is
        /// deactivated, including this manager's own.
        /// </summary>
        public static void DisableAllGameObjects()
        {
            foreach (GameObject o in FindObjectsOfType(typeof(GameObject)) as GameObject[])
                o.SetActive(false);
        }

        /// <summary>
        /// Created in _Awake; AddBuilding appends without checking for duplicates.
        /// </summary>
        public List<GameObject> buildingCaptured { get; private set; }
        private void _Awake()
        {
            this.buildingCaptured = new List<GameObject>();
            // Creates a helper object with an empty name that carries UpdateGUISkin and hands it
            // this manager's skin.
            GameObject helper = new GameObject(string.Empty, new Type[] { typeof(UpdateGUISkin) } );
            UpdateGUISkin updater = helper.GetComponent<UpdateGUISkin>();
            updater.skin = this.skin;
        }

        public void AddBuilding(GameObject building)
        {
            this.buildingCaptured.Add(building);
        }
    }
}
