using System.Collections.Generic;
using UnityEngine;
using WelreNo.FSM;

namespace WelreNo
{
    /// <summary>
    /// The unit: its handlers, hooks and filters, team and states, statuses and order queue, and its
    /// death and respawn.
    /// </summary>
    public class Unit : MonoBehaviour
    {
        // DESIGN-TIME
        [CustomSettingFlags(CustomSetting.Team)]
        public int team;
        [CustomSettingFlags(CustomSetting.State)]
        public int states;
        public StatModifier sightRange;
        public bool destroyOnDeath;
        public Texture2D icon;
        // The object that holds the Animation component (the model), if any.
        public GameObject animator;

        // RUN-TIME
        public MoveHandler moveHandler { get; private set; }
        public AttackHandler[] attackHandlers { get; private set; }
        public DefendHandler defendHandler { get; private set; }
        public Trigger action { get; private set; }
        public MetaData metaData { get; private set; }
        public Skills skills { get; private set; }
        public Vector3 meshSize { get; private set; }

        // Made with the unit, not copied by Instantiate, so that other components can hook in from
        // their Awake and every copy has its own.
        private readonly UnitHooks __hooks = new UnitHooks();
        private readonly UnitFilters __filters = new UnitFilters();
        private readonly List<Order> __orders = new List<Order>();
        private readonly List<Status> __status = new List<Status>();

        public UnitHooks hooks { get { return this.__hooks; } }
        public UnitFilters filters { get { return this.__filters; } }
        public List<Order> orders { get { return this.__orders; } }
        public List<Status> status { get { return this.__status; } }

        private GameManager gameManager;
        private StateMachine stateMachine;
        private bool started;

        /// <summary>
        /// Applies the GameManager's unit default settings.
        /// </summary>
        void Reset()
        {
            GameManager gm = GameManager.Instance;

            this.team = gm.unitDefaultSettings.team;
            this.states = gm.unitDefaultSettings.states;
            this.sightRange = new StatModifier(0, Constants.maxSightRange, 0);
            this.sightRange.Set(gm.unitDefaultSettings.sightRange);
            this.destroyOnDeath = gm.unitDefaultSettings.destroyOnDeath;
        }

        void Awake()
        {
            this.gameManager = GameManager.Instance;
            this.moveHandler = this.GetComponent<MoveHandler>();
            this.attackHandlers = this.GetComponents<AttackHandler>();
            this.defendHandler = this.GetComponent<DefendHandler>();
            this.action = this.GetComponent<Trigger>();
            this.metaData = this.GetComponent<MetaData>();
            this.skills = this.GetComponent<Skills>();
            this.stateMachine = this.GetComponent<StateMachine>();

            Renderer r = this.GetComponentInChildren<Renderer>();
            if (r != null)
                this.meshSize = r.bounds.size;
        }

        void Start()
        {
            this.sightRange.Invalidate();
        }

        void Update()
        {
            // The start hooks wait for the first frame, when every component of the unit has run
            // its Start and could hook in there.
            if (!this.started)
            {
                this.started = true;
                this.gameManager.RegisterUnit(this);
                this.hooks.OnStart(this);
                this.hooks.OnAlive(this);
            }
            this.hooks.OnUpdate(this);
        }

        void LateUpdate()
        {
            this.hooks.OnLateUpdate(this);
        }

        void OnDestroy()
        {
            this.gameManager.UnregisterUnit(this);
        }

        public void AddStates(int stateMask)
        {
            this.states |= stateMask;
            this.hooks.OnStatesChange(this);
        }

        public void DelStates(int stateMask)
        {
            this.states &= ~stateMask;
            this.hooks.OnStatesChange(this);
        }

        /// <summary>
        /// Gives the unit a copy of the status (a model from an inspector list).
        /// </summary>
        public void AddStatus(Status status)
        {
            status.CloneTo(this);
        }

        /// <summary>
        /// Replaces the queue with this order. With notify, the order hook is raised and the state
        /// machine takes up the order at once.
        /// </summary>
        public void SetOrder(Order order, bool notify = true)
        {
            this.orders.Clear();
            this.orders.Add(order);
            if (notify)
            {
                this.hooks.OnOrder(order);
                this.TellStateMachine();
            }
        }

        /// <summary>
        /// Queues the order behind the others.
        /// </summary>
        public void AddOrder(Order order, bool notify = true)
        {
            this.orders.Add(order);
            if (notify)
            {
                this.hooks.OnOrder(order);
                // A queued order waits for the ones before it.
                if (this.orders.Count == 1)
                    this.TellStateMachine();
            }
        }

        /// <summary>
        /// Drops the first order. States that go on to the next order themselves pass false.
        /// </summary>
        public void RemoveOrder(bool notify)
        {
            this.orders.RemoveAt(0);
            if (notify)
            {
                if (this.orders.Count > 0)
                    this.hooks.OnOrder(this.orders[0]);
                this.TellStateMachine();
            }
        }

        private void TellStateMachine()
        {
            if (this.stateMachine != null)
                this.stateMachine.OnNewOrder();
        }

        /// <summary>
        /// Brings the unit back (respawn): active again, out of the dead state, quantifiers full.
        /// </summary>
        public void OnAlive()
        {
            this.gameObject.SetActive(true);
            this.DelStates(this.gameManager.gameConfigs.deadState);
            this.defendHandler.ResetPointsQuantifiers();
            this.gameManager.RegisterUnit(this);
            this.hooks.OnAlive(this);
        }

        /// <summary>
        /// Pre-death hooks may clear destroyOnDeath to keep the unit: it is then only deactivated
        /// (post-death hooks may activate it again, for an animation).
        /// </summary>
        public void OnDeath()
        {
            this.hooks.OnPreDeath(this);
            this.gameManager.UnregisterUnit(this);
            this.AddStates(this.gameManager.gameConfigs.deadState);
            if (this.destroyOnDeath)
                Destroy(this.gameObject);
            else
                this.gameObject.SetActive(false);
            this.hooks.OnPostDeath(this);
        }

        /// <summary>
        /// True when nothing but units (and what is on the Ignore Raycast layer) stands between the
        /// middle of this unit and the middle of the target.
        /// </summary>
        public bool CanSeeTarget(Unit target)
        {
            Vector3 from = this.transform.position + Vector3.up * (this.meshSize.y / 2);
            Vector3 to = target.transform.position + Vector3.up * (target.meshSize.y / 2);
            RaycastHit hit;
            int obstacles = ~(this.gameManager.unitLayer | this.gameManager.heroLayer | 1 << 2);

            return !Physics.Raycast(from, to - from, out hit, (to - from).magnitude, obstacles);
        }

        /// <summary>
        /// The first handler, not driven by an external script, that may attack the target; null if
        /// none.
        /// </summary>
        public AttackHandler GetFirstAttackHandlerFor(Unit target)
        {
            foreach (AttackHandler ah in this.attackHandlers)
                if (ah.externalScript == null && ah.CanVirtualAttack(target))
                    return ah;
            return null;
        }
    }
}
