/*
 * Spawns waves of unit prefabs, called salves, at this object's position. Every LateUpdate, each
 * active salve either keeps spawning its units one by one, spaced by timeBetweenSpawn, or asks
 * CanSpawn whether its rule allows a new round; if so, the hooks are notified and spawning starts.
 * A salve either waits a fixed interval or waits for the units of the nearest active earlier
 * salve, located by GetPreviousActiveGU, to be destroyed. Spawned units get their salve's orders
 * and, when set, the manager's team and parent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNo
{
    public class SpawnManager : MonoBehaviour
    {
        public enum ONSPAWN_RULE
        {
            ON_PREVIOUS_SALVE_DEATH,
            START_TIME_INTERVAL
        }

        [System.Serializable]
        public class GroupUnits
        {
            public List<GameObject> units = new List<GameObject>();
            /// <summary>
            /// -1 means no limit; the counter grows by one per spawned unit, not per round.
            /// </summary>
            public int maxCounter = (int)COUNTER_TYPE.INFINITE;
            public List<Order> orders = new List<Order>();

            public ONSPAWN_RULE onSpawnRule;
            public float timeBetweenSpawn;
            public float interval;

            /// <summary>
            /// Number of units spawned so far, compared with maxCounter; Reset sets it back to
            /// zero.
            /// </summary>
            private int __counter = 0;
            /// <summary>
            /// Time the interval is measured from. Init sets it, and under the death rule it is
            /// reset when the previous salve is first seen dead.
            /// </summary>
            private float __lastTime = 0;
            /// <summary>
            /// Index of the next prefab to spawn, or -1 when no round is in progress.
            /// </summary>
            private int spawningUnitIndex = -1;
            public List<GameObject> __spawnedUnits;
            SpawnManager __sm;
            private bool __spawned = false;

            /// <summary>
            /// Marks that the previous salve's death has been seen and the interval has started.
            /// </summary>
            private bool __setLastTimeOnSpawnPrev = false;

            public bool active = false;

            private float lastSpawnTime = 0.0f;

            public GameObject addUnit;

            public GroupUnits()
            {
                __spawnedUnits = new List<GameObject>();
            }

            //initializes the salve
            public void Init(SpawnManager sm)
            {
                __sm = sm;
                __lastTime = Time.time;
            }

            public void Reset()
            {
                __counter = (int)COUNTER_TYPE.NONE;
            }

            //checks if the current salve can be spawned now according to conditions
            public bool CanSpawn()
            {
                if (this.onSpawnRule == ONSPAWN_RULE.START_TIME_INTERVAL)
                {
                    // Under this rule __lastTime is only set by Init, so once the interval has
                    // passed, a new round starts whenever the previous one is done, until
                    // maxCounter is reached.
                    if ((this.maxCounter == -1 || this.__counter < this.maxCounter) && 
                        (Time.time - this.__lastTime > this.interval))
                        return true;
                }
                else if (this.onSpawnRule == ONSPAWN_RULE.ON_PREVIOUS_SALVE_DEATH)
                {
                    // Checks the nearest active salve before this one, or the first salve.
                    int i = this.__sm.GetPreviousActiveGU(this);
                    if (i == -1)
                    {
                        return false;
                    }
                    // 0 is returned both for the first salve and when salve 0 is the nearest
                    // active one, so both cases wait for salve 0's units. For the first salve,
                    // having spawned nothing yet counts as dead.
                    if (i == 0)
                    {
                        if (((this.maxCounter == -1) || (this.__counter < this.maxCounter)) && 
                            (Time.time - this.__lastTime > this.interval) && 
                            (this.__sm.salves[0].AreSpawnedUnitsDead()))
                            return true;
                    }
                    else if (this.__setLastTimeOnSpawnPrev || (__sm.salves[i].IsSpawned() && __sm.salves[i].AreSpawnedUnitsDead()))
                    {
                        // The first call after the previous salve dies only starts the interval
                        // (and clears that salve's spawned flag); the spawn comes on a later call.
                        if (!this.__setLastTimeOnSpawnPrev)
                        {
                            this.__setLastTimeOnSpawnPrev = true;
                            this.__lastTime = Time.time;
                        }
                        else if ((this.maxCounter == -1 || this.__counter < this.maxCounter) && 
                                 (Time.time - this.__lastTime > this.interval))
                        {
                            this.__setLastTimeOnSpawnPrev = false;
                            return true;
                        }
                    }
                }

                return false;
            }

            public void StartSpawn()
            {
                // A lastSpawnTime of 0 lets the first unit spawn on the next Spawn call once
                // Time.time is at least timeBetweenSpawn.
                this.spawningUnitIndex = 0;
                this.lastSpawnTime = 0;
                this.__spawned = true;
            }

            public void Spawn(Vector3 pos)
            {
                // Several units can spawn in one call; with a timeBetweenSpawn of 0, the whole
                // salve appears in one frame.
                while ((this.lastSpawnTime + this.timeBetweenSpawn) <= Time.time && 
                       this.spawningUnitIndex < this.units.Count)
                {
                    // When a DataManagerSpawnPoint is enabled, the delay before the next unit
                    // comes from its m_pDelayUnit entry at the index of that unit's prefab in
                    // m_pUnits. That delay stays in timeBetweenSpawn afterwards.
                    if (this.spawningUnitIndex + 1 < this.units.Count)
                    {
                        GameManager gm = Singleton<GameManager>.Instance;
                        DataManagerSpawnPoint dm = gm.GetComponent<DataManagerSpawnPoint>();
                        if (dm != null && dm.enabled)
                        {
                            int index = dm.m_pUnits.IndexOf(this.units[this.spawningUnitIndex + 1]);
                            this.timeBetweenSpawn = dm.m_pDelayUnit[index];
                        }
                    }

                    GameObject go = Instantiate(
                        this.units[this.spawningUnitIndex], pos, Quaternion.identity) as GameObject;

                    if (this.__sm.overallTeam != -1)
                    {
                        Unit u = go.GetComponent<Unit>();
                        u.team = this.__sm.overallTeam;
                    }

                    if (this.__sm.parent != null)
                        go.transform.parent = this.__sm.parent.transform;

                    this.__spawnedUnits.Add(go);

                    foreach (Order o in this.orders)
                        go.GetComponent<Unit>().AddOrder(o, false);

                    this.__counter++;

                    this.spawningUnitIndex++;
                    this.lastSpawnTime = Time.time;

                    // After the last unit the round ends, so IsSpawning turns false and LateUpdate
                    // asks CanSpawn again.
                    if (this.spawningUnitIndex == this.units.Count)
                    {
                        this.spawningUnitIndex = -1;
                        break;
                    }
                }
            }

            public bool IsSpawning()
            {
                return this.spawningUnitIndex >= 0;
            }

            public bool IsSpawned()
            {
                return this.__spawned;
            }

            /// <summary>
            /// In Unity, destroyed objects compare equal to null. When every tracked unit is gone,
            /// the list is cleared and the spawned flag is dropped; with an empty list it returns
            /// true and changes nothing.
            /// </summary>
            public bool AreSpawnedUnitsDead()
            {
                if (this.__spawnedUnits != null && this.__spawnedUnits.Count > 0)
                {
                    foreach (GameObject go in this.__spawnedUnits)
                    {
                        if (go != null)
                        {
                            return false;
                        }
                    }

                    this.__spawnedUnits.Clear();
                    this.__spawned = false;
                }

                return true;
            }
        }

        /// <summary>
        /// INFINITE matches the -1 that CanSpawn treats as no limit, and NONE is the zero that
        /// Reset restores.
        /// </summary>
        private enum COUNTER_TYPE
        {
            INFINITE = -1,
            NONE,
            ONCE
        }

        SpawnManagerHooks __hooks;

        public List<GroupUnits> salves;

        public GameObject parent;
        /// <summary>
        /// Team given to every spawned unit; -1 leaves each prefab's own team.
        /// </summary>
        public int overallTeam = -1;

        public SpawnManagerHooks hooks { get { return this.__hooks; } }

        void Awake()
        {
            this.__hooks = new SpawnManagerHooks();
        }

        void Start()
        {
            // Init records the start time from which each interval is first measured.
            foreach (GroupUnits gu in this.salves)
                gu.Init(this);
        }

        void LateUpdate()
        {
            foreach (GroupUnits gu in this.salves)
            {
                if (!gu.active)
                    continue;

                // If the salves is already spawning, keep going.
                if (gu.IsSpawning())
                {
                    gu.Spawn(this.transform.position);
                    continue;
                }

                if (gu.CanSpawn())
                {
                    // Hooks run before the first unit of the round is created.
                    this.hooks.OnSpawn(this);
                    gu.StartSpawn();
                    gu.Spawn(this.transform.position);
                }
            }
        }

        /// <summary>
        /// Returns the index of the nearest active salve before gu, or 0 if none is (gu's own index
        /// for the first salve), or -1 when gu is not in the list or is an inactive first salve.
        /// </summary>
        public int GetPreviousActiveGU(GroupUnits gu)
        {
            // Example: with salves A (active), B (inactive) and C, C starts at 2, steps down past
            // B to 1, and returns 0 for A.
            int i = this.salves.IndexOf(gu);
            if (i == -1 || (i == 0 && !this.salves[0].active))
                return (-1);
            while (i > 0 && !this.salves[i - 1].active)
                --i;

            return (i > 0) ? i - 1 : i;
        }

        void OnDrawGizmosSelected()
        {
            // World position of this spawner, where every salve's path starts.
            Vector3 start = (this.transform.localToWorldMatrix.MultiplyPoint(Vector3.zero));
            foreach (SpawnManager.GroupUnits gu in this.salves)
            {
                foreach (Order o in gu.orders)
                {
                    if (o.type == Order.Type.Move)
                        Gizmos.color = Color.grey;
                    else if (o.type == Order.Type.Attack)
                        Gizmos.color = Color.red;
                    else if (o.type == Order.Type.Action)
                        Gizmos.color = Color.green;
                    else if (o.type == Order.Type.Follow)
                        Gizmos.color = Color.blue;
                    else
                        Gizmos.color = Color.black;

                    // Each order's line runs from the previous point to its target or position,
                    // and the path carries over from one salve to the next.
                    if (o.target != null)
                    {
                        Gizmos.DrawLine(start, o.target.transform.position);
                        start = o.target.transform.position;
                    }
                    else
                    {
                        Gizmos.DrawLine(start, o.position);
                        start = o.position;
                    }
                }
            }
        }
    }
}
