using UnityEngine;
using CloudSystem;

namespace WelreNo
{
	[RequireComponent(typeof(Unit))]
	public class MetaData : MonoBehaviour 
	{
		public int metaDataManagerIndex{ get; set; }
		public MetaDataManager metaDataManager{ get; private set; }

		[Characteristics(Constants.minCharacteristic, Constants.maxCharacteristic)]
		public float[] characteristics;

		// We are using a hook (function pointer), to let the Engine set our metaData
		public bool collectOnCreate;
		public float onCreate;
		public bool collectOnDeath;
		public float onDeath;

		// We are using delegates, to let the GlobalFilters know that the Engine will take this event into account
		public bool collectOnAttackDamage;

		void Start()
		{
			GameManager gm = GameManager.Instance;
			// metaDataManagerIndex must be set before Start and stay within the list's bounds.
			metaDataManager = gm.metaDataManagers[metaDataManagerIndex];

			if(collectOnCreate)
				GetComponent<Unit>().hooks.onStartDelegate += OnCreate;
			if(collectOnDeath)
				GetComponent<Unit>().hooks.onPreDeathDelegate += OnDeath;
			if(collectOnAttackDamage)
				GlobalFilters.onAttackDamageDelegate += OnAttackDamage;
		}

		void OnDestroy()
		{
			// Always removed, which does nothing if it was never added. This keeps destroyed
			// components out of the static delegate.
			GlobalFilters.onAttackDamageDelegate -= OnAttackDamage;
		}

		public void OnCreate(Unit u)
		{
			metaDataManager.metaData[MetaDataManager.Data.OnCreate] += onCreate;
		}
		
		public void OnDeath(Unit u)
		{
			metaDataManager.metaData[MetaDataManager.Data.OnDeath] += onDeath;
		}

		public float OnAttackDamage(float v)
		{
			metaDataManager.metaData[MetaDataManager.Data.OnAttackDamage] += v;
			// Returns the value unchanged, so this filter only records damage.
			return v;
		}
	}
}
