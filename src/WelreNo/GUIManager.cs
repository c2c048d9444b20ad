/*
 * Runs the game's immediate-mode GUI each OnGUI call. It draws the enabled GUIComponent siblings,
 * runs the updater of every timed text and drops texts whose duration has reached zero, and gives
 * the skills of selected units a GUI pass. It then routes input: a foreground context that reports
 * handling the event blocks every background context, otherwise background contexts are tried in
 * the order they were added and the first that handles it consumes the event. Contexts enter
 * through AddInputContext, which calls OnEnter, and leave through RemoveInputContext, which calls
 * OnLeave.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNo
{
    /// <summary>
    /// A timed on-screen text entry. Nothing in GUIManager lowers duration, so the updater has to
    /// do it, or the entry is never removed.
    /// </summary>
    public class NGNText
    {
        public delegate void Updater(NGNText element);
        public Vector2 position;
        public string text;
        public float duration;
        public Color color;
        public Updater updater;
    }

    public class GUIManager : Singleton<GUIManager>
    {
        public GameManager gm { get; private set; }
        public List<NGNText> texts { get; private set; }

        public InputContext[] contexts;
        public bool addShortcutcontext = false;
        public bool addSelectioncontext = false;

        private InputContext __foregroundInputContext = null;
        private List<InputContext> __backgroundInputContexts = new List<InputContext>(2);

        /// <summary>
        /// Filled once in Awake from components on this same GameObject, so a GUIComponent added
        /// later is never drawn.
        /// </summary>
        private List<GUIComponent> GUIComponents;

        public GUISkin skin;

        void Awake()
        {
            GUIManager.instance = this;

            this.gm = Singleton<GameManager>.Instance;
            this.texts = new List<NGNText>();
            // These flags are read only here, so changing them after Awake adds no context.
            if (this.addShortcutcontext)
                this.AddInputContext(new ShortcutContext());
            if (this.addSelectioncontext)
                this.AddInputContext(new SelectionContext());

            this.GUIComponents = new List<GUIComponent>();
            GUIComponent[] arr = this.GetComponents<GUIComponent>();
            foreach (GUIComponent c in arr)
                this.GUIComponents.Add(c);
        }

        void OnGUI()
        {
            GUI.skin = skin;
            foreach (GUIComponent gc in this.GUIComponents)
                if (gc.enabled)
                    gc.OnNGNGUI();

            // Texts
            NGNText[] tarr = this.texts.ToArray();
            // Iterates a copy because finished texts are removed from the live list inside the
            // loop. Unity can call OnGUI several times per frame (layout and repaint events), and
            // every updater runs on each call.
            foreach (NGNText t in tarr)
            {
                // Every text must have an updater set.
                t.updater(t);
                if (t.duration <= 0f)
                    this.texts.Remove(t);
            }

            // Units GUI
            foreach (List<Unit> unitsSelection in this.gm.selectionsUnits)
                foreach (Unit u in unitsSelection)
                    if (u.skills != null)
                        u.skills.OnGUIFocused();


            // Inputs Context
            if (this.__foregroundInputContext != null && this.__foregroundInputContext.OnGUI())
            {
                // A handled foreground event ends this call, so background contexts never see it.
                if (this.__foregroundInputContext.cancel)
                    this.RemoveInputContext(this.__foregroundInputContext);
                return;
            }

            // A copy is needed because RemoveInputContext can shrink the live list during the
            // loop.
            InputContext[] backgroundContexts = this.__backgroundInputContexts.ToArray();
            foreach (InputContext ic in backgroundContexts)
                if (ic.OnGUI())
                {
                    if (ic.cancel)
                        this.RemoveInputContext(ic);
                    // Marks the event as used so that no later context reacts to it; the loop then
                    // stops at the first handler.
                    Event.current.Use();
                    break;
                }
        }

        /**
        * Add an input context. In the case of a foreground context, all other input context are disabled until this foreground context be removed.
        */
        public void AddInputContext(InputContext ic)
        {
            // A new foreground context replaces the current one, which gets OnLeave. Contexts are
            // not stacked, so the old one is not restored when the new one leaves.
            if (ic.type == InputContext.Type.Foreground)
            {
                if (this.__foregroundInputContext != null)
                    this.__foregroundInputContext.OnLeave();
                this.__foregroundInputContext = ic;
                this.__foregroundInputContext.OnEnter();
            }
            else
            {
                ic.OnEnter();
                this.__backgroundInputContexts.Add(ic);
            }
        }

        public void RemoveInputContext(InputContext ic)
        {
            // Clearing cancel lets the same context be added again later without being removed on
            // its first handled event.
            ic.cancel = false;
            if (ic.type == InputContext.Type.Foreground)
            {
                // Calls OnLeave on whatever context is currently in the foreground slot, then
                // empties that slot.
                this.__foregroundInputContext.OnLeave();
                this.__foregroundInputContext = null;
            }
            else
            {
                ic.OnLeave();
                this.__backgroundInputContexts.Remove(ic);
            }
        }

        /**
        * Disable all other components except the given one.
        */
        public void DisableComponentsExcept(GUIComponent e)
        {
            // The kept component is enabled even if it is not in GUIComponents.
            foreach (GUIComponent c in this.GUIComponents)
                c.enabled = false;
            e.enabled = true;
        }
    }
}
