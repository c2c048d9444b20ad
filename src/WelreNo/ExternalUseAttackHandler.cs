/*
 * Companion script that registers itself in Start as the externalScript of ah, so ah must be
 * assigned; subclasses supply Update.
 */
using UnityEngine;

namespace WelreNo
{
	[RequireComponent(typeof(Unit))]
	public abstract class ExternalUseAttackHandler: MonoBehaviour 
	{
		public AttackHandler ah;
		
		public GameManager gm{ get; private set; }
		public Unit unit{ get; private set; }
		
		protected virtual void Start()
		{
			gm = GameManager.Instance;
			unit = GetComponent<Unit>();
			ah.externalScript = this;
		}
		
		protected abstract void Update();
	}
}
