/*
 * Base for a named input mode: captures both managers at construction, marks itself foreground or
 * background, and leaves the GUI handling and cloning to subclasses.
 */
using UnityEngine;

namespace WelreNo
{
	public abstract class InputContext
	{
		public enum Type {Foreground, Background}

		public GameManager gameManager{ get; private set; }
		public GUIManager GUIManager{ get; private set; }
		public string name{ get; private set; }
		public object data{ get; set; }
		public Type type{ get; private set; }
		public bool cancel{ get; set; }

		public InputContext(string n, Type t)
		{
			gameManager = GameManager.Instance;
			GUIManager = GUIManager.Instance;
			name = n;
			type = t;
		}
		
		public virtual void OnEnter(){}
		public virtual void OnLeave(){}
		
		public abstract bool OnGUI();
		public abstract object Clone();
	}
}
