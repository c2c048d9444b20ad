using System.Collections.Generic;
using UnityEngine;

namespace WelreNo.FSM
{
    /// <summary>
    /// Hierarchical state machine: a chain of states from the first (root) state down to the
    /// current leaf, each state the parent of the next. Every state of the chain is updated each
    /// frame, root first. Subclasses give the first state from their own Start, so this class runs
    /// the states from Update and never relies on a Start of its own.
    /// </summary>
    public class StateMachine : MonoBehaviour
    {
        private List<State> states = new List<State>();

        void Update()
        {
            // States pushed during this pass wait for the next frame; states removed during it are
            // skipped.
            foreach (State s in this.states.ToArray())
                if (this.states.Contains(s))
                    s.OnUpdate();
        }

        /// <summary>
        /// Starts the machine with its root state.
        /// </summary>
        protected void SetFirstState(State first)
        {
            this.Cut(0);
            this.states.Add(first);
            first.OnEnter();
        }

        /// <summary>
        /// Gives parent a new child, in place of the one it had (which leaves with its own children).
        /// </summary>
        public void state_change_son(State parent, State child)
        {
            int i = this.states.IndexOf(parent);
            if (i < 0)
                return;
            this.Cut(i + 1);
            this.states.Add(child);
            child.OnEnter();
        }

        /// <summary>
        /// Puts replacement in the place of current, which leaves with its children; the parent is
        /// told by OnChildChanged.
        /// </summary>
        public void state_change_me(State current, State replacement)
        {
            int i = this.states.IndexOf(current);
            if (i < 0)
                return;
            this.Cut(i);
            this.states.Add(replacement);
            if (i > 0)
                this.states[i - 1].OnChildChanged();
            replacement.OnEnter();
        }

        /// <summary>
        /// Ends the state and its children; the parent is told by OnChildLeaved.
        /// </summary>
        public void state_kill_me(State state)
        {
            int i = this.states.IndexOf(state);
            if (i < 0)
                return;
            this.Cut(i);
            if (i > 0)
                this.states[i - 1].OnChildLeaved();
        }

        /// <summary>
        /// The unit's orders changed: offered to the states from the leaf up, until one takes it.
        /// </summary>
        public void OnNewOrder()
        {
            for (int i = this.states.Count - 1; i >= 0 && i < this.states.Count; i--)
                if (this.states[i].OnNewOrder())
                    return;
        }

        /// <summary>
        /// Removes the states from index i down to the leaf; each leaves, the deepest first.
        /// </summary>
        private void Cut(int i)
        {
            while (this.states.Count > i)
            {
                State s = this.states[this.states.Count - 1];
                this.states.RemoveAt(this.states.Count - 1);
                s.OnLeave();
            }
        }
    }
}
