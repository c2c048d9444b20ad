/*
 * Runs one live use of a skill. Each instance owns one Pipeline per pipeline model, and each
 * pipeline waits out its wait time, then plays its actions one after another within its own
 * duration. Skills calls OnEnter before adding the instance, calls Update each frame, and calls
 * OnLeave and removes the instance once alive turns false. OnEnter and OnLeave keep the skill's
 * instancesAlive count.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNo.ScriptEngine
{
    [System.Serializable]
    public class SkillInstance
    {
        /// <summary>
        /// Update clears this when the instance expires, and Skills.Update removes the instance on
        /// that same frame.
        /// </summary>
        public bool alive;

        public Skill skill { get; private set; }
        public List<Pipeline> actions { get; private set; }
        public float durationRemaining { get; private set; }
        public Vector3 position { get; private set; }
        public Unit target { get; private set; }

        public SkillInstance(Skill skill, Vector3 pos, Unit t)
        {
            this.skill = skill;
            this.actions = new List<Pipeline>();
            this.durationRemaining = this.skill.model.duration;
            this.position = pos;
            this.target = t;
            this.alive = true;

            foreach (Script.PipelineModel pm in this.skill.model.pipelineModels)
                this.actions.Add(new Pipeline(pm, this));
        }

        public void OnEnter()
        {
            this.skill.instancesAlive++;
            foreach (Pipeline p in this.actions)
                p.OnEnter();
        }

        public void OnLeave()
        {
            this.skill.instancesAlive--;
            foreach (Pipeline p in this.actions)
                p.OnLeave();
        }

        /// <summary>
        /// False once the model's CanInstance refuses or the duration has run out.
        /// </summary>
        public bool CanUpdate()
        {
            return this.skill.model.CanInstance(this.skill) && this.durationRemaining > 0.0f;
        }

        public void Update()
        {
            // A duration of 0 means the instance lives forever.
            if (this.durationRemaining > 0.0f && this.skill.model.duration != 0.0f)
            {
                // Only a positive starting duration counts down. When it reaches zero or
                // CanInstance refuses, the instance stops before running its pipelines that frame.
                this.durationRemaining -= GameManager.deltaTime;
                if (!this.CanUpdate())
                {
                    this.alive = false;
                    return;
                }
            }

            float timelapsed = GameManager.deltaTime;
            foreach (Pipeline p in this.actions)
                p.Update(timelapsed);
        }

        /// <summary>
        /// Keeps its actions as a queue whose head, actions[0], is the running action. The four
        /// queue methods below are what change which action runs next.
        /// </summary>
        public class Pipeline
        {
            public Script.PipelineModel model { get; private set; }
            public float waitTimeRemaining { get; private set; }
            public float durationRemaining { get; private set; }
            private List<Action> actions { get; set; }

            public Pipeline(Script.PipelineModel _model, SkillInstance instance)
            {
                this.model = _model;
                this.actions = new List<Action>(this.model.actionsModels.Count);
                this.waitTimeRemaining = this.model.waitTime;
                this.durationRemaining = this.model.duration;

                foreach (ActionModel am in this.model.actionsModels)
                    this.actions.Add(new Action(am, instance));
            }

            /// <summary>
            /// Enters the head action only once the wait is over. Update calls this on every
            /// waiting frame, so the head is entered on the frame the wait runs out.
            /// </summary>
            public void OnEnter()
            {
                if (this.waitTimeRemaining <= 0.0f && this.actions.Count > 0)
                    this.actions[0].OnEnter();
            }

            public void OnLeave()
            {
                if (this.waitTimeRemaining <= 0.0f && this.actions.Count > 0)
                    this.actions[0].OnLeave();
            }

            public void Update(float timelapsed)
            {
                if (this.waitTimeRemaining > 0.0f)
                {
                    this.waitTimeRemaining -= timelapsed;
                    this.OnEnter();
                }

                // A pipeline whose duration is zero or less never runs its actions.
                if (this.waitTimeRemaining <= 0.0f && this.durationRemaining > 0.0f && this.actions.Count > 0)
                {
                    this.durationRemaining -= timelapsed;
                    // When the duration expires, the head action is left and the queue is emptied,
                    // which ends the pipeline for good.
                    if (this.durationRemaining <= 0.0f)
                    {
                        this.actions[0].OnLeave();
                        this.actions.Clear();
                        return;
                    }

                    // Give the remaining time to the next actions.
                    while (timelapsed > 0.0f)
                    {
                        // Update returns the unused part of the time, and a nonzero return means
                        // the head action finished. Example: given 0.1 s when it needs 0.03 s, it
                        // returns 0.07 s, and the next head is entered and gets that 0.07 s; a
                        // return of 0 ends the loop.
                        timelapsed = this.actions[0].Update(timelapsed);
                        if (timelapsed != 0.0f)
                        {
                            this.actions[0].OnLeave();
                            this.actions[0].OnEnd(this);
                            // OnEnd may have emptied the queue, so the next head is entered only
                            // if one remains.
                            if (this.actions.Count == 0)
                                return;
                            this.actions[0].OnEnter();
                        }
                    }
                }
            }

            /// <summary>
            /// Moves the head to the back and re-initializes the new head; with a single action it
            /// restarts that action. Calling this on an empty queue throws.
            /// </summary>
            public void LoopAction()
            {
                if (this.actions.Count > 1)
                {
                    this.actions.Add(this.actions[0]);
                    this.actions.RemoveAt(0);
                }
                this.actions[0].Init();
            }

            public void ResetAction()
            {
                this.actions[0].Init();
            }

            /// <summary>
            /// Appends and initializes the action, which then waits until it reaches the head.
            /// </summary>
            public void AddAction(Action a)
            {
                this.actions.Add(a);
                a.Init();
            }

            public void RemoveAction()
            {
                this.actions.RemoveAt(0);
            }
        }
    }
}
